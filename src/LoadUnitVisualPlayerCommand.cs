/*
 * Plays the animation of one unit boarding another. The shared movement visuals stop the boarding
 * unit one tile short. Then the two units turn to face each other, the boarding unit hops into the
 * carrier while shrinking, and its game object is destroyed. Play is a timed chain of waits.
 * RotateUnit and DoUnitJump run as side coroutines whose lengths match those waits. In playback
 * mode the camera is first centered on the carrier's tile, and a playback delay is requested at
 * the end.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa {
    public class LoadUnitVisualPlayerCommand : MoveOrActUnitVisualCommand<LoadUnitCommandResult> {
        
        [Inject] public IGameObjectService<UnitModel> unitGameObjectService { get; set; }
        [Inject] public IMatchGridService gridService { get; set; }
        [Inject] public IAudioService audioService { get; set; }

        protected override IEnumerator Play(LoadUnitCommandResult commandResult, PlayerCommandVisualMode visualMode) {
            if (visualMode == PlayerCommandVisualMode.Playback) {
                TileModel currentTile = commandResult.loaderUnit.currentTile;
                if (!matchCameraService.IsInFocusArea(currentTile)) {
                    yield return StartCoroutine(matchCameraService.CenterOntoCoroutine(currentTile));
                }
            }
            //get loader game object
            GameObject loaderGo = unitViewService.GetGameObject(commandResult.loaderUnit);
            UnitView loaderView = loaderGo.GetComponent<UnitView>();
            // Without a UnitView on the carrier nothing can be animated, so the sequence stops
            // here after a warning.
            if (loaderView == null) {
                Logger.Warn("Unit View is not attached to a unit game object", loaderGo);
                yield break;
            }
            //grab unit to load vars
            GameObject unitGo = unitViewService.GetGameObject(commandResult.unit);
            UnitView unitView = unitGo.GetComponent<UnitView>();
            // Positions are read before any motion, so the unit's starting position becomes the
            // start of the jump and both look rotations point along the line between the two
            // units.
            Vector3 loaderPos = loaderView.transform.position;
            Vector3 unitPos = unitView.transform.position;
            Quaternion loaderBeginningRot = loaderView.transform.rotation;
            Quaternion unitBeginningRot = unitView.transform.rotation;
            Quaternion loaderLook = Quaternion.LookRotation(unitPos - loaderPos);
            Quaternion unitLook = Quaternion.LookRotation(loaderPos - unitPos);
            float rotDuration = 0.2f;
            // Index 1 holds the delta recorded when the boarding unit arrived on its tile; indices
            // 0 and 2 are the aura deactivate and reactivate deltas around it.
            updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas[1]);
            //rotate towards each other
            StartCoroutine(RotateUnit(loaderView.transform, loaderBeginningRot, loaderLook, rotDuration));
            StartCoroutine(RotateUnit(unitView.transform, unitBeginningRot, unitLook, rotDuration));
            // Both rotations run side by side, and this wait matches their 0.2 second length, so
            // the next step starts once they finish.
            yield return new WaitForSeconds(rotDuration);
            if (commandResult.loaderUnit.isDravavik) {
                //get an updated unit with the new trigger
                loaderView = unitGameObjectService.GetGameObject(commandResult.loaderUnit).GetComponent<UnitView>();
                loaderView.animator.SetTrigger("on_action_special");
            }
            yield return new WaitForSeconds(.75f);
            //Shoot the unit toward the loaderUnit
            StartCoroutine(DoUnitJump(unitView.transform, unitPos, loaderPos, .5f));
            yield return new WaitForSeconds(.5f);
            //wait a bit
            yield return new WaitForSeconds(.75f);
            //rotate loader back
            StartCoroutine(RotateUnit(loaderView.transform, loaderLook, loaderBeginningRot, rotDuration));
            yield return new WaitForSeconds(rotDuration);
            //destroy unit game object
            StartCoroutine(unitViewService.DestroyGameObject(commandResult.unit));
            // Refreshed after the boarding unit's object is gone, so the carrier's indicator
            // reflects the boarding.
            loaderView.unitIndicator.RefreshOccupancyIndicator();

            if (visualMode == PlayerCommandVisualMode.Playback) {
                NotifyShouldShowPlaybackDelay(true);
            }
        }

        private IEnumerator RotateUnit(Transform unitTf, Quaternion fromQ, Quaternion toQ, float duration) {
            float timeElapsed = 0;
            while (timeElapsed < duration) {
                // Each frame sets the rotation from elapsed time over duration; for example, 0.1 s
                // into 0.2 s gives the halfway rotation.
                float percent = timeElapsed / duration;
                unitTf.rotation = Quaternion.Lerp(fromQ, toQ, percent);
                timeElapsed += Time.deltaTime;
                yield return null;
            }
        }

        private IEnumerator DoUnitJump(Transform tf, Vector3 from, Vector3 to, float duration) {
            float timeElapsed = 0;
            audioService.PlayFX("Sounds/Battle/boing", tf, 0.5f, false, false);
            while (timeElapsed < duration) {
                float percent = timeElapsed / duration;
                Vector3 jumpPos = Vector3.Lerp(from, to, percent);
                // The height ignores the lerped y and follows a parabola that is 0 at both ends
                // and peaks at 0.2 halfway. At percent 0.25, (0.25 - 0.5) * 2 = -0.5, which
                // squared is 0.25, so y = 0.75 * 0.2 = 0.15.
                jumpPos.y = (1 - Mathf.Pow(((percent - .5f) * 2), 2)) * .2f;
                tf.position = jumpPos;
                // Scale shrinks linearly with progress, so the unit is half size halfway through
                // the jump.
                float scl = 1f - percent;
                tf.localScale = new Vector3(scl, scl, scl);
                timeElapsed += Time.deltaTime;
                yield return null;
            }
        }
    }
}
