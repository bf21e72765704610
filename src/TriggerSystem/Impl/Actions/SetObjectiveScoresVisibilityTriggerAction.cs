/*
 * Trigger action that dispatches a boolean to the objective scores visibility signal and completes
 * in the same step.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetObjectiveScoresVisibility",
		_name: "Set objective scores UI visibility",
		_category: "Objectives",
		_description: "Shows/hides the UI of objective scores",
		_summaryFormat: "Set the visibility of the objective scores UI to: ({0})")]
	public class SetObjectiveScoresVisibilityTriggerAction : TriggerAction
	{
		[Inject] public SetObjectiveScoresVisibilitySignal setObjectiveScoresVisibilitySignal { get; set; }

		/// <summary>
		/// Read when Execute runs and passed unchanged as the signal's argument.
		/// </summary>
		[TriggerParam(0, Key = "Visibility state")]
		bool visibilityState { get { return GetParamValue<bool>(0); } }


		public override IEnumerator Execute()
		{
			setObjectiveScoresVisibilitySignal.Dispatch(visibilityState);
			yield break;
		}
	}
}
