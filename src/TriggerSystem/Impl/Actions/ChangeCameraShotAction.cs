/*
 * Trigger action that asks the match camera service to blend to the chosen shot. It completes at
 * once without waiting for the blend to end.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ChangeCameraShot", "Change match camera shot", "Camera", "Changes ingame camera shot", "Switch ingame camera shot to ({0})")]
    public class ChangeCameraShotAction : TriggerAction
    {
        [TriggerParam(0, "Shot")]
        private MatchCameraShotId shotId
        {
            get
            {
                return GetParamValue<MatchCameraShotId>(0);
            }
        }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        public override IEnumerator Execute()
        {
            matchCameraService.BlendToShot(shotId);
            yield break;
        }
    }
}
