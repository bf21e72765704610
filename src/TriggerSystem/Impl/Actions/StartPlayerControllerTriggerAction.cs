/*
 * Trigger action with no parameters that dispatches the start-player-controller signal and
 * completes immediately. It is registered under the name "Start new turn".
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{

	[TriggerAction(
		_uid: "StartPlayerController",
		_name: "Start new turn",
		_category: "Match",
		_description: "Start new turn.",
		_summaryFormat: "Start new turn.")]
	public class StartPlayerControllerTriggerAction : TriggerAction
	{
		[Inject]
		public StartPlayerControllerSignal startPlayerControllerSignal { get; set; }

		public override IEnumerator Execute()
		{
			startPlayerControllerSignal.Dispatch();
			yield break;
		}
	}
}
