/*
 * Resolves the marker parameter to a widget through the trigger id service, then clears that
 * widget's children.
 */
using System.Collections;
using UnityEngine;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    /// <summary>
    /// Removes every child under the marker widget. The widget itself is kept.
    /// </summary>
    [TriggerAction("ClearUIMarker", "Clear UI marker", "UI", "Clears a UI marker", "Clear UI marker ({0}).")]
    public class ClearUiMarkerAction : TriggerAction
    {

        [Inject]
        public ITriggerIDService triggerIdService { get; set; }

        [TriggerParam(0, "Marker")]
        private string markerId
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        public override IEnumerator Execute()
        {
            GameObject marker = triggerIdService.GetWidgetByID(markerId);
            if (marker == null)
            {
                // Logging and ending here keeps the missing-widget case from reaching
                // marker.transform below.
                Logger.Error(string.Format("Could not find marker with ID '{0}'", markerId));
                yield break;
            }

            // Only the widget's transform children are destroyed, so the same marker id can be
            // looked up and filled again later.
            GameObjectUtil.DestroyAllChildren(marker.transform);
        }
    }
}
