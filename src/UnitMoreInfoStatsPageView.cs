/*
 * Fills the more-info stats page for one unit. It implements IUnitStatsView by handing out its
 * seven stat bars through the interface's IStatsSettable properties. UpdateStats passes
 * StatSetterViewUtil the unit model, the highest damage among its attack components, the funds of
 * its dropped loot, and this page as the target. The two chassis info views are filled by
 * UnitMoreInfoView.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using System.Linq;

namespace RalveZa
{
    [RequireComponent(typeof(UIWidget))]
    public class UnitMoreInfoStatsPageView : View, IUnitStatsView
    {
        [Header("Stat Bars")]
        public UnitMoreInfoStatsBarView healthStatBar;
        public UnitMoreInfoStatsBarView attackStatBar;
        public UnitMoreInfoStatsBarView armorStatBar;
        public UnitMoreInfoStatsBarView movementStatBar;
        public UnitMoreInfoStatsBarView pointValueStatBar;
        public UnitMoreInfoStatsBarView deployCostStatBar;
        public UnitMoreInfoStatsBarView lootValueStatBar;

        [Header("Chassis Info")]
        public UnitMoreInfoChassisInfoView attackTypeInfo;
        public UnitMoreInfoChassisInfoView armorTypeInfo;

        [Inject]
        public IVersionedKeyedGameDataProvider<LootVO> lootData { get; set; }

        /// <summary>
        /// Fetched from the same GameObject on first access and then cached.
        /// </summary>
        UIWidget _widget;
        public UIWidget widget
        {
            get
            {
                if (_widget == null)
                {
                    _widget = GetComponent<UIWidget>();
                }
                return _widget;
            }

        }
        public ComponentedUnitModel associatedUnit {get; private set;}
        public Dictionary<string, UnitInventoryItemData> skinItemData {get; private set;}

        /// <summary>
        /// Strength maps to the attack bar and defense to the armor bar; each other stat maps to
        /// the bar of the same name.
        /// </summary>
        public IStatsSettable healthStat
        {
            get
            {
                return healthStatBar;
            }
        }

        public IStatsSettable strengthStat
        {
            get
            {
                return attackStatBar;
            }
        }


        public IStatsSettable defenseStat
        {
            get
            {
                return armorStatBar;
            }
        }
        
        public IStatsSettable movementStat
            {
            get
            {
                return movementStatBar;
            }
        }


        public IStatsSettable pointValueStat
        {
            get
            {
                return pointValueStatBar;
            }
        }


        public IStatsSettable deployCost
        {
            get
            {
                return deployCostStatBar;
            }
        }

        public IStatsSettable lootValue
        {
            get
            {
                return lootValueStatBar;
            }
        }

        public void UpdateStats(ComponentedUnitModel unit)
        {
            var um = unit.unitModel;
            var attkCpmps = unit.GetAttackComponents();
            // Max on an empty sequence throws, so a unit with no attack components gets 0. For
            // attacks with damage 12 and 30, the result is 30.
            int maxDamage = attkCpmps.Count > 0 ? attkCpmps.Max(c => c.damage) : 0;
            
            // Funds come from the loot entry keyed by the unit model's droppedLootId.
            StatSetterViewUtil.SetUpdatedValues(um, maxDamage, lootData[um.droppedLootId].funds, this);
        }
    }
}
