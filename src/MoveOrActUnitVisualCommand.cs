/*
 * Plays the movement part of a move-or-act result, then hands the typed result to the subclass's
 * Play. Play converts the string visual mode into a PlayerCommandVisualMode only for the subclass
 * call, while PlayMoveVisuals compares the raw id. Movement plays only when the result has a path.
 * The aura deltas recorded by the movement step are dispatched around it: index 0 before moving,
 * indices 1 and 2 after.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa {
    public abstract class MoveOrActUnitVisualCommand<TResultType> : VisualPlayerCommand where TResultType : IPlayerCommandResult {
        
        [Inject]public IGameObjectService<UnitModel> unitViewService {get; set;}
        [Inject] public IMatchCameraService matchCameraService { get; set; }
        [Inject] public UpdateAuraVisualsWithDeltaSignal updateAuraVisualsWithDeltaSignal { get; set; }

        public override IEnumerator Play(IPlayerCommandResult result, string visualMode) {
            // The cast means any result passed in must derive from MoveOrActCommandResult, as well
            // as matching TResultType.
            var commandResult = (MoveOrActCommandResult)result;

            if (commandResult.path != null) {
                yield return StartCoroutine(PlayMoveVisuals(visualMode, commandResult));
            }

            // The movement has finished before this starts, so subclass animations begin from the
            // unit's new position.
            yield return StartCoroutine(Play((TResultType)result, PlayerCommandVisualMode.GetVisualModeById(visualMode)));
        }

        private IEnumerator PlayMoveVisuals(string visualMode, MoveOrActCommandResult commandResult) {
            GameObject unitGo = unitViewService.GetGameObject(commandResult.unit);
            if (updateAuraVisualsWithDeltaSignal != null) {
                updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas[0]);
            }
            if (visualMode == PlayerCommandVisualMode.Playback.id) {
                if (!matchCameraService.IsInFocusArea(commandResult.initialLocation)) {
                    matchCameraService.CenterOnto(commandResult.initialLocation);
                    // CenterOnto is not waited on itself; the loop polls each frame until the
                    // start tile is in the focus area.
                    while (!matchCameraService.IsInFocusArea(commandResult.initialLocation)) {
                        yield return null;
                    }
                }
            }
            // A CEO deploy plays the deploy animation instead of walking the path.
            if (commandResult.isCeoDeploy) {
                UnitDeployOrUnloadView unloadView = unitGo.GetComponent<UnitDeployOrUnloadView>();
                yield return StartCoroutine(unloadView.UnloadOrDeployAnimCoroutine(false));
            } else {
                if (commandResult is LoadUnitCommandResult) {
                    // A boarding unit walks every tile except the last, which is the carrier's
                    // tile; LoadUnitVisualPlayerCommand animates the final hop. This overwrites
                    // the result's path.
                    commandResult.path = commandResult.path.GetRange(0, commandResult.path.Count - 1);
                }
                UnitMovementView.UnitMovementData movementData = new UnitMovementView.UnitMovementData() {
                    followPath = commandResult.path,
                    collectedLoot = commandResult.collectedLoot,
                    initialFunds = commandResult.initialPlayerFunds,
                    finalFunds = commandResult.finalPlayerFunds
                };
                var movementView = unitGo.GetComponent<UnitMovementView>();
                yield return StartCoroutine(movementView.MoveAlongPathCoroutine(movementData));
            }
            // Dispatched only when the movement step recorded all three deltas.
            if (commandResult.auraVisualDeltas.Count > 2 && updateAuraVisualsWithDeltaSignal != null) {
                updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas[1]);
                updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas[2]);
            }
        }

        protected abstract IEnumerator Play(TResultType result, PlayerCommandVisualMode visualMode);
    }
}
