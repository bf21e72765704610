using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Base for per-status visuals attached to a unit. It tracks the effect, status, unit and unit
    /// view, and guards the loop state for subclasses.
    /// </summary>
    public abstract class UnitStatusEffectView : View
    {
        [Inject]
        public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

        public IComponentEffectModel associatedEffect { get; private set; }

        public UnitStatusEffectModel associatedStatusEffect { get; private set; }

        public UnitModel unit { get; private set; }

        public UnitView unitView { get; private set; }

        public bool isEffectLooping { get; protected set; }

        protected virtual bool needsUpdateEveryTurn => false;

        #region Methods - Lifecycle
        /// <summary>
        /// base.Awake is skipped on purpose. Context registration happens in Init through
        /// bubbleToContext instead.
        /// </summary>
        protected override void Awake()
        {
            // We should NOT use the base awake here, since the combination of bubbleToContext and
            // destroyOnDeath are needed to make sure the view self-removes when it's unit dies.
        }

        public virtual void Init(IComponentEffectModel effect, UnitStatusEffectModel status, UnitModel unit)
        {
            // Registers this view with the context when Init runs rather than in Awake. The
            // existing Awake comment relates this to the view removing itself when its unit dies.
            bubbleToContext(this, true, false);

            associatedEffect = effect;
            associatedStatusEffect = status;
            this.unit = unit;

            GameObject unitGO = unitGameObjectService.GetGameObject(unit);
            // unitView stays null if the unit has no game object, and the subclasses dereference
            // it without checking.
            if (unitGO != null)
            {
                unitView = unitGO.GetComponent<UnitView>();
            }
        }

        /// <summary>
        /// Performs any effect animations, starting the active effect loop at the end.
        /// For stacking and renewed effects that make a new effect view object.
        /// </summary>
        public IEnumerator PlayNewEffect()
        {
            yield return StartCoroutine(InternalPlayNewEffect(associatedEffect.visualId));
            StartEffectLoop();
        }

        public void StartEffectLoop()
        {
            // Prevents the loop from restarting while it is already active, unless the subclass
            // asks for a refresh every turn.
            if (!isEffectLooping || needsUpdateEveryTurn)
            {
                isEffectLooping = true;
                InternalStartEffectLoop(associatedEffect.visualId);
            }
        }

        public void StopEffect()
        {
            isEffectLooping = false;

            InternalStopEffect(associatedEffect.visualId);
        }

        protected abstract IEnumerator InternalPlayNewEffect(string visualId);

        protected abstract void InternalStartEffectLoop(string visualId);

        protected abstract void InternalStopEffect(string visualId);
        #endregion
    }
}
