/*
 * Reads a unit id, a position and a prefab name from trigger parameters 0 to 2 and passes them
 * unchanged to the container view's AddUnit. Each getter calls GetParamValue whenever it is read.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    /// <summary>
    /// Places a placeholder unit in the "FTUE" container. Completes at once, and if the object is
    /// missing it does nothing silently.
    /// </summary>
    [TriggerAction("AddFtueUnit", "Add FTUE unit", "Ftue", "Adds a FTUE unit.", "Add new FTUE unit with ID ({0}) at position ({1}) using model ({2})")]
    public class AddFtueUnitAction : TriggerAction
    {
        [Inject]
        public UINavigationSignal uiNavigationSignal { get; set; }

        [TriggerParam(0, "Unit UID")]
        private string id
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        [TriggerParam(1, "Position")]
        private Vector2 position
        {
            get
            {
                return GetParamValue<Vector2>(1);
            }
        }

        [TriggerParam(2, "Model prefab")]
        private string unitVisualId
        {
            get
            {
                return GetParamValue<string>(2);
            }
        }

        public override IEnumerator Execute()
        {
            GameObject ftue = GameObject.Find("FTUE");
            if (ftue != null)
            {
                // The FTUE object must carry an FtueUIContainerView. Without one, GetComponent
                // gives null and the AddUnit call on the next line throws.
                FtueUIContainerView uiContainer = ftue.GetComponent<FtueUIContainerView>();
                uiContainer.AddUnit(id, position, unitVisualId);
            }
            // The coroutine ends in the same step it started and yields nothing, whether or not a
            // unit was added.
            yield break;
        }
    }
}
