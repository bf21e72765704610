using UnityEngine;
using RalveZa;

namespace RalveZa 
{
    /// <summary>
    /// Service to manage all the stuffs that are global in the game, ie. gets applied to all the units that are currently in the game
    /// right now this only managed a global weather effect
    /// </summary>
    public class GlobalStatusEffectService : MonoBehaviour, IGlobalStatusEffectService
    {
        [Inject]
        public IComponentEffectFactory componentEffectFactory {get;set;}

        [SerializeField]
        WeatherView m_weatherView;

        /// <summary>
        /// Owner id passed to AddNewEffect for the map-wide effect, set apart from real unit ids.
        /// </summary>
        public const int GLOBAL_STATUS_EFFECT_UID = -1;

        private MapModel associatedMap;
        private IComponentEffectModel globalEffect;

        /// <summary>
        /// A null statusEffectId leaves globalEffect unset, and then ApplyGlobalEffect returns null
        /// and no weather visuals start.
        /// </summary>
        public void Init(MapModel map, string statusEffectId)
        {
            associatedMap = map;

            // globalEffect is not cleared when the id is null, so an earlier Init's effect stays
            // in place.
            if(statusEffectId != null)
            {
                globalEffect = componentEffectFactory.GetEffect(statusEffectId);
            }
        }

        public EffectTuple ApplyGlobalEffect(UnitModel unit)
        {
            if(globalEffect == null)
            {
                return null;
            }

            var newStatusEffect = new EffectTuple(globalEffect, globalEffect.AddNewEffect(unit, GLOBAL_STATUS_EFFECT_UID));
            return newStatusEffect;
        }

        public void StartGlobalStatusEffectVisuals()
        {
            if(globalEffect == null)
            {
                return;
            }

            // Requires Init to have run with a map; associatedMap is only set there.
            m_weatherView.StartWeatherEffect(globalEffect.visualId, associatedMap.vo);
        }
    }

} //namespace
