/*
 * Resets the current tutorial view by dispatching the tutorial reset-view signal; the action takes
 * no parameters and does not wait for the listeners.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("TutorialResetCurrentView", "Reset current view", "UI", 
	"Resets the current view.", "Reset the current view.")]
    public class ResetCurrentViewTriggerAction : TriggerAction
    {
        [Inject]
        public TutorialResetViewSignal tutorialResetViewSignal { get; set; }

        public override IEnumerator Execute()
        {
            tutorialResetViewSignal.Dispatch();
            yield break;
        }
    }
}
