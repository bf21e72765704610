/*
 * Instantiates a UI prefab from Resources under a widget found by its trigger ID. Execute loads
 * "Prefabs/UI/" plus the prefab parameter and looks up the marker through the trigger ID service.
 * It can destroy the marker's existing children, then adds the prefab as an NGUI child and plays a
 * confirm sound. If the prefab or the marker cannot be found, an error is logged and the action
 * ends without adding anything or playing a sound.
 */
using System;
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("LoadUiPrefabIntoMarker", "Load UI prefab into marker", "UI", "Loads a UI prefab in a marker",
        "Load ({0}) UI into ({1}) marker. Clear marker before: ({2})")]
    public class LoadUiPrefabIntoMarkerAction : TriggerAction
    {
        [Inject] public ITriggerIDService triggerIdService { get; set; }
        [Inject] public IAudioService audioService { get; set; }

        [TriggerParam(0, "UI prefab")]
        string messagePrefabPath
        {
            get { return GetParamValue<String>(0); }
        }

        [TriggerParam(1, "Marker ID")]
        string markerId
        {
            get { return GetParamValue<String>(1); }
        }

        [TriggerParam(2, "Clear marker")]
        bool clearMarker
        {
            get { return GetParamValue<bool>(2); }
        }

        public override IEnumerator Execute()
        {
            // A parameter of "Popup/Hint" loads the asset at Prefabs/UI/Popup/Hint from a
            // Resources folder.
            var messagePrefab = Resources.Load<GameObject>("Prefabs/UI/" + this.messagePrefabPath);
            if (messagePrefab == null)
            {
                Logger.Error(string.Format("Could not find prefab '{0}{1}'", "Prefabs/UI/", this.messagePrefabPath));
                yield break;
            }

            // The prefab is checked before the marker, so when both are missing only the prefab
            // error is logged.
            var marker = triggerIdService.GetWidgetByID(this.markerId);
            if (marker == null)
            {
                Logger.Error(string.Format("Could not find marker with ID '{0}'", this.markerId));
                yield break;
            }
            if (clearMarker)
            {
                // Clearing runs before AddChild, so the newly added prefab is never among the
                // children that get destroyed.
                GameObjectUtil.DestroyAllChildren(marker.transform);
            }
            NGUITools.AddChild(marker, messagePrefab);
            //play  sfx
            this.audioService.PlayFX("Sounds/ui/confirm2", Vector3.zero, 0.5f, false, false);
        }
    }
}
