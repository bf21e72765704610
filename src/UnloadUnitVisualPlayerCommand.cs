/*
 * Plays an unload after the base movement visuals. It creates a game object for the unloaded unit
 * on its target tile. A non-Dravavik carrier shows the unit at once. A Dravavik carrier plays a
 * carrier animation and a long deploy effect, and reveals the unit only once the effect reports
 * done. The carrier's animation events drive the effect through OnAttackEffect and
 * OnDoneUnloading, which read the carrier view, result and effect view that Play stores in fields.
 * It ends with loot pickup, facing, indicators and the aura delta that activates the unloaded
 * unit.
 */
using UnityEngine;
using System.Collections;
using System.Linq;

namespace RalveZa {
	public class UnloadUnitVisualPlayerCommand : MoveOrActUnitVisualCommand<UnloadUnitCommandResult> {
        
        [Inject]public IUnitIndicatorsService unitIndicatorsService {get;set;}
        [Inject]public IGameObjectService<UnitModel> unitGameObjectService { get; set; }
        [Inject] public IAudioService audioService { get; set; }
        [Inject] public IMatchGridService gridService { get; set; }
        [Inject] public UpdateAuraVisualsWithDeltaSignal updateAuraVisualsWithDeltaSignal { get; set; }

        /// <summary>
        /// These are set by Play and read by the animation event callbacks, which take no
        /// arguments.
        /// </summary>
        private UnitView unloaderUnitView;
        private UnloadUnitCommandResult commandResult;
        private LongDeployEffectView effectView;

        /// <summary>
        /// Creates the unloaded unit's view. Dravavik carriers play a long deploy effect, and the unit
        /// stays hidden until it lands.
        /// </summary>
        protected override IEnumerator Play(UnloadUnitCommandResult result, PlayerCommandVisualMode visualMode) {
            commandResult = result;
            // Nothing was unloaded onto an occupied tile, so there is nothing to show.
            if (commandResult.unloadTileOccupied) {
                yield break;
            }
            // The carrier's tile, used for camera focus both before and after the unload.
            TileModel currentTile = commandResult.unit.currentTile;
            if (visualMode == PlayerCommandVisualMode.Playback) {
                //check if target tile is in view in case it hasn't been explored yet, and pan to it
                if (!matchCameraService.IsInFocusArea(currentTile)) {
                    matchCameraService.CenterOnto(currentTile);
                    while (!matchCameraService.IsInFocusArea(currentTile)) {
                        yield return null;
                    }
                }
            }
            //unit has been dropped to a new location and is now in view, add in a new view
            bool doSpecialDeployEffect = commandResult.unit.isDravavik;
            //CEO DEPLOYABLES
			CreateGameObjectRequest<UnitModel> request = new CreateGameObjectRequest<UnitModel>(
				commandResult.unloadedUnit,
                !doSpecialDeployEffect
			);
			// The flag is the inverse of doSpecialDeployEffect, so it is false only for Dravavik
			// carriers.
			yield return StartCoroutine(unitViewService.CreateNewGameObject(request));
            GameObject unloaderGo = unitViewService.GetGameObject(commandResult.unit);
            unloaderUnitView = unloaderGo.GetComponent<UnitView>();
            unloaderUnitView.unitIndicator.RefreshOccupancyIndicator();
            yield return null;
            GameObject unloadedUnitGo = request.createdGameObject;

            if (doSpecialDeployEffect) {
                // These listeners are added on every dravavik unload and remove themselves when they run.
                unloaderUnitView.animationEventSignals.onAttackEffectEmit.AddListener(OnAttackEffect);
                unloaderUnitView.animationEventSignals.onAttackEffectStop.AddListener(OnDoneUnloading);

                // Weight 1 selects the special state for the attack trigger; OnDoneUnloading puts
                // it back to 0.
                unloaderUnitView.animator.SetFloat("special_state_weight", 1);
                unloaderUnitView.animator.SetTrigger("on_attack");

                GameObject effectPrefab = Resources.Load<GameObject>("Prefabs/Effects/UnitActions/longdeploy_effect");
                GameObject effectGo = (GameObject)Instantiate(effectPrefab);
                GameObjectUtil.AddChild(unloaderUnitView.effectsContainer, effectGo);
                effectView = effectGo.GetComponent<LongDeployEffectView>();

                // The effect only starts in OnAttackEffect, so this loop ends only after that
                // animation event has fired and the effect has finished; it polls every 0.05
                // seconds.
                while (!effectView.done) {
                    yield return new WaitForSeconds(0.05f);
                }
                audioService.PlayFX("Sounds/Battle/sensodeployland", unloadedUnitGo.transform, 1f);
            }
            if (doSpecialDeployEffect) {
                UnitView unloadedUnitView = unloadedUnitGo.GetComponent<UnitView>();
                unloadedUnitView.SetVisibility(true);
            }
            //play collection of loot on from the tile the unit was unloaded if it triggered any
            if (commandResult.collectedLoot != null) {
                UnitMovementView unitMovementView = unloadedUnitGo.GetComponent<UnitMovementView>();
                // Pickup plays without waiting and uses the funds recorded by the base command.
                StartCoroutine(unitMovementView.HandleLootPickupCoroutine(commandResult.unloadedUnit.owner, commandResult.collectedLoot, commandResult.initialPlayerFunds, commandResult.finalPlayerFunds));
            }

            //update unitMediator
            UnitMediator unloadedUnitUnitMediator = unloadedUnitGo.GetComponent<UnitMediator>();
            unloadedUnitUnitMediator.FaceTeamDirection();
            // The mediator is told whether the unloaded unit has already moved this turn.
            unloadedUnitUnitMediator.unitUnloaded.Dispatch(commandResult.unloadedUnit.movedThisTurn);

            //refresh unit indicators
            unitIndicatorsService.UpdateAllIndicatorsForUnit(commandResult.unloadedUnit, commandResult.unloadedUnit.hp);
            unloadedUnitUnitMediator.view.unitIndicator.RefreshOccupancyIndicator();

            if (visualMode == PlayerCommandVisualMode.Playback) {
                // Unlike the pan at the start, this recenter is not waited on.
                if (!matchCameraService.IsInFocusArea(currentTile)) {
                    matchCameraService.CenterOnto(currentTile);
                }
                NotifyShouldShowPlaybackDelay(true);
            }
            // The unload command appends the unloaded unit's aura activation after any movement
            // deltas, so it is the last entry.
            updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas.Last());
        }


        private void OnAttackEffect() {
            unloaderUnitView.animationEventSignals.onAttackEffectEmit.RemoveListener(OnAttackEffect);
            audioService.PlayFX("Sounds/Battle/flare", unloaderUnitView.modelGameObject.transform, 1f);
            // effectView is assigned in Play before its first yield after the trigger, so it is in
            // place when this event arrives. The effect flies from the carrier's unload locator to
            // the target tile.
            effectView.startLocator = unloaderUnitView.modelGameObject.transform.FindChildRecursive("locator_unload");
			effectView.finalPosition = gridService.TileToWorld(commandResult.unloadTileTarget.position);
            effectView.StartEffect();
        }

        private void OnDoneUnloading() {
            unloaderUnitView.animationEventSignals.onAttackEffectStop.RemoveListener(OnDoneUnloading);
            // Clears the special state weight set before the trigger.
            unloaderUnitView.animator.SetFloat("special_state_weight", 0);
        }
    }
}
