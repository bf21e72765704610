/*
 * Trigger action that dispatches a message, a display duration, an excited flag and a number to
 * the objective message signal. It completes one frame after the dispatch.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "SetObjectiveMessage",
		_name: "Set Message under momentum bar",
		_category: "UI",
		_description: "Set Message under momentum bar.",
		_summaryFormat: "Sets the message under the momentum bar.")]
	public class SetObjectiveMessageTriggerAction : TriggerAction
	{
		[Inject] public SetObjectiveMessageSignal setObjectiveMessageSignal { get; set; }

		/// <summary>
		/// Parameters 0 to 3 map in order onto the four arguments of the signal.
		/// </summary>
		[TriggerParam(0, Key = "Message")]
		string message { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Duration")]
		float duration { get { return GetParamValue<float>(1); } }

		[TriggerParam(2, Key = "Excited")]
		bool excited { get { return GetParamValue<bool>(2); } }

		[TriggerParam(3, Key = "Number")]
		int number { get { return GetParamValue<int>(3); } }

		public override IEnumerator Execute()
		{
			setObjectiveMessageSignal.Dispatch(message, duration, excited, number);
			// Yielding null instead of breaking keeps the action running for one extra frame after
			// the dispatch before it finishes.
			yield return null;
		}
	}
}
