/*
 * Sets the match camera's lock state from a single bool parameter and finishes in the same frame.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("LockCamera", "Lock camera", "Camera", "Locks the camera.",
       "Set the camera lock to ({0}).")]
    public class LockCameraAction : TriggerAction
    {
        [TriggerParam(0, "Lock?")]
        private bool locked
        {
            get { return GetParamValue<bool>(0); }
        }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        public override IEnumerator Execute()
        {
            // Nothing is kept in the action; each run just forwards the current parameter value to
            // SetLocked.
            matchCameraService.SetLocked(this.locked);
            yield break;
        }
    }
}
