/*
 * Trigger action with no parameters that calls StopAI on the injected AI agent service and
 * completes on its first step.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using RalveZa.Spark;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		_uid: "StopAI",
		_name: "Stop AI",
		_category: "AI",
		_description: "Stops the AI from executing",
		_summaryFormat: "Stop the AI from executing")]
	public class StopAiTriggerAction : TriggerAction
	{
		[Inject]
		public ISparkAgentService sparkAgentService { get; set; }

		public override IEnumerator Execute()
		{
			sparkAgentService.StopAI();
			yield break;
		}

	}

}
