/*
 * Trigger action that switches input on or off through the input service and passes a null group.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetGlobalInputState",
		_name: "Set global input state",
		_category: "UI",
		_description: "Enables/disables global input.",
		_summaryFormat: "Set global input enabled state to ({0}).")]
	public class SetInputAction : TriggerAction
	{
		[Inject] public IInputService inputService { get; set; }

		[TriggerParam(0, Key = "Enabled")]
		bool enabledState { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute()
		{
			// The null second argument is what separates this action from the match input action,
			// which passes "MATCH_INPUT_GROUP".
			inputService.SetInputState(enabledState, null);
			yield break;
		}
	}
}
