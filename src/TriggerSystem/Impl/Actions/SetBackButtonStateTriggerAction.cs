/*
 * Enables or disables the back button by dispatching the back-button visibility signal with the
 * Enabled parameter.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("SetBackButtonState", "Set Back button state", "UI",
        "Enables/disables the back button",
        "Set the enable property of the back button to ({0}).")]
    public class SetBackButtonStateTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Enabled")]
        private bool newState
        {
            get { return GetParamValue<bool>(0); }
        }

        [Inject]
        public BackButtonVisiblitySignal backButtonVisiblitySignal { get; set; }

        public override IEnumerator Execute()
        {
            // The bool is dispatched unchanged, so true asks for the button to be enabled and
            // false for it to be disabled.
            this.backButtonVisiblitySignal.Dispatch(this.newState);
            yield break;
        }
    }
}
