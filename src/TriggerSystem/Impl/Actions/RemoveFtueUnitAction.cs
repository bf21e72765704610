/*
 * Removes an FTUE unit by its id through the FTUE container view, which is reached through the
 * navigation controller's view for ViewId.FTUE rather than by a scene search.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("RemoveFtueUnit", "Remove FTUE unit", "Ftue", "Removes a FTUE unit.", "Remove FTUE unit with id ({0}).")]
    public class RemoveFtueUnitAction : TriggerAction
    {
        [TriggerParam(0, "FTUE UI ID")]
        string id
        {
            get { return GetParamValue<string>(0); }
        }

        public override IEnumerator Execute()
        {
            // This needs the FTUE view to be registered with the navigation controller and to
            // carry a FtueUIContainerView component.
            FtueUIContainerView uiContainer = UINavigationController.ViewByViewId(ViewId.FTUE).view.GetComponent<FtueUIContainerView>();
            uiContainer.RemoveUnit(this.id);
            yield break;
        }
    }
}
