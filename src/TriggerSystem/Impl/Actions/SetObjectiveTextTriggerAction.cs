/*
 * Trigger action that sends a headline and body text to the objective text signal and finishes one
 * frame later.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetObjectiveText",
		_name: "Change Objective Text",
		_category: "UI",
		_description: "Change Objetive Text.",
		_summaryFormat: "Sets the objective title and description.")]
	public class SetObjectiveTextTriggerAction : TriggerAction
	{
		[Inject] public SetObjectiveTextSignal setObjectiveTextSignal { get; set; }

		[TriggerParam(0, Key = "Headline")]
		string headline { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Text")]
		string text { get { return GetParamValue<string>(1); } }

		public override IEnumerator Execute()
		{
			setObjectiveTextSignal.Dispatch(headline, text);
			// Yielding null keeps the action alive for one more frame after the dispatch, the same
			// as the objective message action.
			yield return null;
		}
	}
}
