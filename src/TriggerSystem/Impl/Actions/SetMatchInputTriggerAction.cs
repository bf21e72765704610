/*
 * Trigger action that enables or disables input for the "MATCH_INPUT_GROUP" group through the
 * input service.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "SetMatchInput",
		_name: "Set match input state",
		_category: "UI",
		_description: "Enabled/disables match input.",
		_summaryFormat: "Set match input to ({0}).")]
	public class SetMatchInputTriggerAction : TriggerAction
	{
		[Inject] public IInputService inputService { get; set; }

		[TriggerParam(0, Key = "State")]
		bool state { get { return GetParamValue<bool>(0); } }

		public override IEnumerator Execute()
		{
			// Makes the same call as the global input action except for the group name. Changing
			// this literal changes which group is targeted.
			inputService.SetInputState(state, "MATCH_INPUT_GROUP");
			yield break;
		}
	}
}
