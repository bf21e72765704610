/*
 * Removes one FTUE UI element by its id from the container view on the scene object named "FTUE".
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("RemoveFtueUI", "Remove FTUE UI", "Ftue", "Removes FTUE UI.",
        "Remove FTUE UI with id ({0}).")]
    public class RemoveFtueUIAction : TriggerAction
    {
        [Inject]
        public UINavigationSignal uiNavigationSignal { get; set; }

        [TriggerParam(0, "FTUE UI ID")]
        string id
        {
            get { return GetParamValue<string>(0); }
        }

        public override IEnumerator Execute()
        {
            // GameObject.Find only returns active objects, so the FTUE object must be active in
            // the scene when this runs.
            GameObject ftueGO = GameObject.Find("FTUE");
            FtueUIContainerView uiContainer = ftueGO.GetComponent<FtueUIContainerView>();
            uiContainer.RemoveUI(this.id);
            yield break;
        }
    }
}
