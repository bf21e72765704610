/*
 * Base class for status effects that a unit carries across turns. Init copies the effect
 * definition from a ComponentEffectVO. AddNewEffect lets the subclass change the unit through
 * InitEffect and stores the result as JSON in a new UnitStatusEffectModel on the unit.
 * UpdateEffect counts turns down and reapplies the effect, and RemoveEffect passes the stored data
 * back to the subclass so it can undo its change. In this base class the per-unit state lives only
 * in the UnitStatusEffectModel, while the fields here hold the shared definition. The view methods
 * find, create or stop UnitStatusEffectView objects under a unit's effects container.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.injector;

namespace RalveZa
{
	public abstract class ComponentEffectModel<TExtraData> : IComponentEffectModel where TExtraData : class
	{
		/// <summary>
		/// Duration value that UpdateEffect never decrements, so the effect stays until it is
		/// removed another way.
		/// </summary>
		public const int INFINITE_DURATION = -1;

		public string effectId { get; private set; }
		public string effectType { get; private set; }
		public int duration { get; private set; }		// Negative duration means forever
		public virtual string visualId { get; private set; }
		public StatusEffectPolarity effectPolarity { get; private set; }
        /// <summary>
        /// Init clears this, so a subclass that sets it must do so after calling base.Init, as the
        /// damage-over-time effect does.
        /// </summary>
        public bool statusEffectChangesSerializedUnitData { get; protected set; }
		/// <summary>
		/// When this is non-null, AddNewEffect first removes an effect that already has the same
		/// value from the target unit.
		/// </summary>
		public string stackType { get; private set; }

		/// <summary>
		/// Supplied by the injection framework. AddNewEffect uses it to get the model of a
		/// different effect that shares this stackType, so that effect's own RemoveEffect undoes
		/// its change.
		/// </summary>
		[Inject]
		public IComponentEffectFactory componentEffectFactory { get; set; }

		/// <summary>
		/// Must run before any other method, because every later step reads the identifiers and
		/// duration copied here. Subclasses override it, call this first, then cast the VO to their
		/// own VO type.
		/// </summary>
		public virtual void Init(ComponentEffectVO vo)
		{
			effectId = vo.id;
			effectType = vo.type;
			duration = vo.duration;
			effectPolarity = vo.statusPolarity;
			visualId = vo.visual_id;
			stackType = vo.stack_type;
            statusEffectChangesSerializedUnitData = false;
		}

        public UnitStatusEffectModel AddNewEffect(UnitModel targetUnit, int sourceUnitUID)
        {
            // InitEffect changes the unit now, before any existing effect with the same stackType
            // is removed below, so the new change is computed on a unit that may still carry the
            // old one.
            TExtraData extraData = InitEffect(targetUnit);
            // The data is kept only as JSON text. A null result is stored as the text "null".
            string serializedExtraData = JsonConvert.SerializeObject(extraData);

            UnitStatusEffectModel newStatusEffect = new UnitStatusEffectModel(effectId, effectType, duration, serializedExtraData, sourceUnitUID, stackType);

            // If this is a "stackable" status effect, only allow one of them to exist in the target unit.
            if (stackType != null)
            {
                UnitStatusEffectModel existingEffectWithType = targetUnit.statusEffects.Find((UnitStatusEffectModel se) => se.stackType == stackType);

                if (existingEffectWithType != null)
                {
                    // There's already another instance of this "stackable" status effect on the target unit, so remove it first,
                    // through its own effect's model when it is another effect.
                    IComponentEffectModel existingEffectModel = existingEffectWithType.effectId == effectId ? this : componentEffectFactory.GetEffect(existingEffectWithType.effectId);
                    existingEffectModel.RemoveEffect(targetUnit, existingEffectWithType);
                }
            }
            
            // The new effect is added after the removal step, so the Find above can never match
            // it.
            targetUnit.statusEffects.Add(newStatusEffect);
            return newStatusEffect;
        }

        /// <summary>
        /// Deserializes the stored data into a fresh object, lets the subclass undo its change with
        /// it, then drops the entry from the unit's list. The subclass undo runs even when the
        /// entry is not in the list.
        /// </summary>
        public UnitStatusEffectModel RemoveEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect)
        {
            TExtraData extraData = statusEffect.GetExtraData<TExtraData>();
            RemoveEffect(targetUnit, extraData);
            targetUnit.statusEffects.Remove(statusEffect);
            return statusEffect;
        }

		/// <summary>
		/// Called once per update for each effect, and returns true when the effect was removed.
		/// Example: with duration 2, the first call lowers remainingTurns to 1 and applies the
		/// effect; the second call lowers it to 0, removes the effect and returns true without
		/// applying it.
		/// </summary>
		public bool UpdateEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
		{
			if (statusEffect.remainingTurns != INFINITE_DURATION)
			{
				statusEffect.remainingTurns--;
			}
			if (statusEffect.remainingTurns == 0)
			{
				RemoveEffect(targetUnit, statusEffect);
				return true;
			}

			ApplyEffectOnUpdate(targetUnit, statusEffect, isTargetUnitsCurrentTurn);
			return false;
		}

		/// <summary>
		/// What a turn's update applies: the effect again, unless a subclass keeps its change from
		/// InitEffect until removal.
		/// </summary>
		protected virtual void ApplyEffectOnUpdate(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
		{
			ApplyEffect(targetUnit, statusEffect, isTargetUnitsCurrentTurn);
		}

		/// <summary>
		/// Always instantiates a new view, even if one already exists. The prefab is loaded with
		/// Resources.Load from the status-effect folder by visualId, and the "default" prefab is
		/// used when that name is missing.
		/// </summary>
		public UnitStatusEffectView AddViewComponent(GameObject targetGameObject, UnitStatusEffectModel status)
		{
			var effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/UnitStatusEffects/" + visualId);
			if (effectPrefab == null)
			{
				Logger.Error("Could not find effect prefab for effect '" + visualId + "' (using default)");
				effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/UnitStatusEffects/default");
			}

			var effectGameObject = (GameObject)UnityEngine.Object.Instantiate(effectPrefab);
			var effectView = effectGameObject.GetComponent<UnitStatusEffectView>();
			if (effectView == null)
			{
				Logger.Error("Effect prefab '" + visualId + "' does not contain a component of type '" + typeof(UnitStatusEffectView).Name + "'. Adding default effect view.");
				effectView = effectGameObject.AddComponent<UnitCommonStatusEffectView>();
			}

            UnitModel unitModel = null;
            // With no target, the view stays unparented and is initialised with a null unit.
            if (targetGameObject != null)
            {
                UnitView unitView = targetGameObject.GetComponent<UnitView>();
                GameObjectUtil.AddChild(unitView.effectsContainer, effectGameObject);
                unitModel = unitView.associatedUnit;
            }
            else
            {
                Logger.Error("target game object null when trying to apply " + status.effectId);
            }

			effectView.Init(this, status, unitModel);
			return effectView;
		}

		/// <summary>
		/// Stops the first view whose effect model has this visualId. It does not tell apart two
		/// status entries that share a visual.
		/// </summary>
		public void RemoveViewComponent(GameObject targetGameObject, string effectVisualId)
		{
			var effectView = GetViewComponentByName(targetGameObject, effectVisualId);
			if (effectView != null)
			{
				effectView.StopEffect();
			}
			else
			{
				Logger.Error("Could not find effect prefab for effect '" + effectVisualId + " to remove'");
			}
		}
        
		/// <summary>
		/// Matches on the visualId of the view's effect model and returns the first hit.
		/// GetComponentsInChildren without an argument skips inactive objects.
		/// </summary>
		public UnitStatusEffectView GetViewComponentByName(GameObject targetGameObject, string effectVisualId)
		{
			var unitView = targetGameObject.GetComponent<UnitView>();
			var effectViews = unitView.effectsContainer.GetComponentsInChildren<UnitStatusEffectView>();
			foreach (var effectView in effectViews)
			{
				if (effectView.associatedEffect.visualId == effectVisualId)
				{
					return effectView;
				}
			}
			return null;
		}

        /// <summary>
        /// Matches by reference to the UnitStatusEffectModel, so a status rebuilt from a VO does
        /// not match a view made for an earlier instance.
        /// </summary>
        public UnitStatusEffectView GetViewComponent(GameObject targetGameObject, UnitStatusEffectModel status)
        {
            var unitView = targetGameObject.GetComponent<UnitView>();
            var effectViews = unitView.effectsContainer.GetComponentsInChildren<UnitStatusEffectView>();
            foreach (var effectView in effectViews)
            {
                if (effectView.associatedStatusEffect == status)
                {
                    return effectView;
                }
            }
            return null;
        }

        /// <summary>
        /// Runs the same lookup as GetViewComponent and creates a view only when none is found, so
        /// repeated calls do not stack duplicate views.
        /// </summary>
        public UnitStatusEffectView ConditionallyAddViewComponent(GameObject targetGameObject, UnitStatusEffectModel status)
        {
            UnitView unitView = targetGameObject.GetComponent<UnitView>();
            var effectViews = unitView.effectsContainer.GetComponentsInChildren<UnitStatusEffectView>();
            foreach (var effectView in effectViews)
            {
                if (effectView.associatedStatusEffect == status)
                {
                    return effectView;
                }
            }
            return AddViewComponent(targetGameObject, status);
        }

        public override string ToString()
        {
            return string.Format("[ComponentEffectModel: effectId={0}, effectType={1}, duration={2}, visualId={3}, effectPolarity={4}, statusEffectChangesSerializedUnitData={5}, stackType={6}]", effectId, effectType, duration, visualId, effectPolarity, statusEffectChangesSerializedUnitData, stackType);
        }

        /// <summary>
        /// Called once per AddNewEffect. The returned object is what ApplyEffect and RemoveEffect
        /// later read back through JSON, so its members must survive a Json.NET round trip.
        /// </summary>
        protected abstract TExtraData InitEffect(UnitModel targetUnit);
        /// <summary>
        /// Reached on each update through ApplyEffectOnUpdate. isTargetUnitsCurrentTurn lets an
        /// effect act only on the turn of the unit that carries it.
        /// </summary>
        public abstract void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn);
		/// <summary>
		/// Receives a deserialized copy of the data that InitEffect returned.
		/// </summary>
		protected abstract void RemoveEffect(UnitModel targetUnit, TExtraData extraData);
	}
}
