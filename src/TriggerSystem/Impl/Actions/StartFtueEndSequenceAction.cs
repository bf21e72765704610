/*
 * Trigger action with no parameters that dispatches the complete-FTUE signal and finishes in the
 * same step. The end sequence itself is left to that signal's listeners.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "StartFtueEndSequence",
		_name: "Start FTUE end sequence",
		_category: "Ftue",
		_description: "Starts the FTUE end sequence.",
		_summaryFormat: "Start the FTUE end sequence.")]
	public class StartFtueEndSequenceAction : TriggerAction
	{
		[Inject] public CompleteFtueSignal completeFtueSignal { get; set; }

		public override IEnumerator Execute()
		{
			completeFtueSignal.Dispatch();
			yield break;
		}
	}
}
