/*
 * Trigger action that passes the float zoom parameter to the match camera service's ZoomTo. It
 * completes in the same step and does not wait for any zoom transition.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ChangeCameraZoom", "Change zoom", "Camera", "Changes camera zoom", "Set the zoom level of the camera at ({0})")]
    public class ChangeCameraZoomAction : TriggerAction
    {
        [TriggerParam(0, "Zoom")]
        private float zoomLevel
        {
            get
            {
                return GetParamValue<float>(0);
            }
        }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        public override IEnumerator Execute()
        {
            matchCameraService.ZoomTo(zoomLevel);
            yield break;
        }
    }
}
