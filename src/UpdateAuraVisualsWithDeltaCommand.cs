/*
 * Applies one aura change set to unit visuals. Units whose auras turned on or off get their aura
 * views toggled, and each effect an aura added to or removed from a target unit gets its status
 * effect view added or removed. Each aura toggle also dispatches a signal carrying the emitting
 * unit and the aura with the new state. Units without a GameObject are skipped silently when
 * toggling; for effects, a target with no GameObject is logged as an error.
 */
using System.Collections.Generic;
namespace RalveZa {
	public class UpdateAuraVisualsWithDeltaCommand : MonoBehaviourCommand {
		[Inject]
		public AuraVisualDelta paramAuraVisualDelta { get; set; }

		[Inject]
		public IGameObjectService<UnitModel> unitViewService { get; set; }

		[Inject]
		public AuraVisualsActiveChangedSignal auraVisualsActiveChangedSignal { get; set; }

		public override void Execute() {
			UpdateAuraVisuals(paramAuraVisualDelta);
		}

		/// <summary>
		/// Order is activations, deactivations, added effects, then removed effects, so a unit
		/// listed in both lists of a pair ends in the state set by the later loop.
		/// </summary>
		private void UpdateAuraVisuals(AuraVisualDelta delta) {
			foreach(UnitModel unit in delta.activatedAuraUnits) {
				SetAuraVisible(unit, true);
			}

			foreach(UnitModel unit in delta.deactivatedAuraUnits) {
				SetAuraVisible(unit, false);
			}

			foreach(KeyValuePair<UnitModel, List<EmittingUnitEffectTuple>> kvp in delta.addedEffects) {
				UnitModel unit = kvp.Key;
				List<EmittingUnitEffectTuple> effects = kvp.Value;
				foreach(EmittingUnitEffectTuple effectTuple in effects) {
					IComponentEffectModel effect = effectTuple.effectModel;
					UnitModel emittingUnitModel = effectTuple.emittingUnitModel;
					SetAuraEffectsVisualsActive(true, emittingUnitModel, unit, effect);
				}
			}

			foreach(KeyValuePair<UnitModel, List<EmittingUnitEffectTuple>> kvp in delta.removedEffects) {
				UnitModel unit = kvp.Key;
				List<EmittingUnitEffectTuple> effects = kvp.Value;
				foreach(EmittingUnitEffectTuple effectTuple in effects) {
					IComponentEffectModel effect = effectTuple.effectModel;
					UnitModel emittingUnitModel = effectTuple.emittingUnitModel;
					SetAuraEffectsVisualsActive(false, emittingUnitModel, unit, effect);
				}
			}
		}

		/// <summary>
		/// Only auras with at least one entry in effectTargetData are toggled or signalled. The
		/// signal's emitting unit comes from the view's associatedUnit rather than from the passed
		/// model.
		/// </summary>
		private void SetAuraVisible(UnitModel unitModel, bool visible) {
			UnityEngine.GameObject unitViewObj = unitViewService.GetGameObject(unitModel);
			if(unitViewObj == null)
				return;

			UnitView unitView = unitViewObj.GetComponent<UnitView>();
			List<AuraComponentModel> auraComponents = unitModel.GetAuraComponents();

			foreach(AuraComponentModel auraComponentModel in auraComponents) {
				// Do not highlight units that have no targets.
				if(auraComponentModel.effectTargetData == null || auraComponentModel.effectTargetData.Count == 0)
					continue;

				DebugAura("Set aura visuals: " + visible + " : aura : " + auraComponentModel.id + " : unit : " + unitModel.ToString());

				EmittingUnitAuraTuple tuple = new EmittingUnitAuraTuple();
				tuple.emittingUnit = unitView.associatedUnit;
				tuple.aura = auraComponentModel;

				if(visible) {
					unitView.auraView.ActivateAuraVisuals(auraComponentModel);
					auraVisualsActiveChangedSignal.Dispatch(tuple, true);
				} else {
					unitView.auraView.DeactiveAuraVisuals(auraComponentModel);
					auraVisualsActiveChangedSignal.Dispatch(tuple, false);
				}
			}
		}

		/// <summary>
		/// Matches the target's status effect by effect id and the emitter's uid, so the same
		/// effect from two emitters stays separate. Find returns null when nothing matches, and
		/// that null is passed on to the view lookup and add calls.
		/// </summary>
		private void SetAuraEffectsVisualsActive(bool isActive, UnitModel emittingUnit, UnitModel targetUnit, IComponentEffectModel effect) {
			DebugAura("SetAuraEffectsVisualsActive : " + isActive + " : " + emittingUnit + " : " + targetUnit + " : " + effect.effectId);
			UnitStatusEffectModel statusEffectModel = targetUnit.statusEffects.Find(
				delegate(UnitStatusEffectModel se) {
					return se.effectId == effect.effectId && se.sourceUnitUID == emittingUnit.uid;
				}
			);
			UnityEngine.GameObject unitGO = unitViewService.GetGameObject(targetUnit);
			if(unitGO == null) {
				Logger.Error("Could not find corresponding game object for : " + targetUnit);
				return;
			}
			UnitStatusEffectView existingStatusEffectView = effect.GetViewComponent(unitGO, statusEffectModel);

			if(isActive) {
				// Adds and plays the effect view only when none exists yet, so activating the same
				// effect twice does not stack visuals.
				if(existingStatusEffectView == null) {
					UnitStatusEffectView statusEffectComponent = effect.ConditionallyAddViewComponent(unitGO, statusEffectModel);
					StartCoroutine(statusEffectComponent.PlayNewEffect());
				}
			} else {
				// Removal goes by the effect's visualId, not by the status effect model found
				// above.
				effect.RemoveViewComponent(unitGO, effect.visualId);
			}
		}

		/// <summary>
		/// Has no body, so the messages passed to it go nowhere.
		/// </summary>
		private void DebugAura(string msg) {
		}
	}
}
