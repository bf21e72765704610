/*
 * Trigger action that forwards a visibility flag for the day label through an injected signal and
 * finishes in the same step.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetDayLabelVisibility",
		_name: "Set day label visibility",
		_category: "UI",
		_description: "Sets the Day's left label visibility",
		_summaryFormat: "Set the day label visibility to ({0}).")]
	public class SetDayLabelVisibilityTriggerAction : TriggerAction 
	{
		[Inject]
		public SetDayLabelVisibilitySignal setDayLabelVisibilitySignal { get; set; }

		/// <summary>
		/// Parameter 0 is dispatched unchanged as the signal's only argument.
		/// </summary>
		[TriggerParam (0, Key = "Visible")]
		bool state { get { return GetParamValue<bool>(0); }}

		public override IEnumerator Execute () {
			setDayLabelVisibilitySignal.Dispatch(state);
			yield break;
		}
	}
}
