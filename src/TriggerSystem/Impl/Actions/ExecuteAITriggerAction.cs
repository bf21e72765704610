/*
 * Trigger action that calls the Spark agent service to run the AI once. It finishes in the same
 * frame and does not wait for any result the AI produces.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
using RalveZa.Spark;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "ExecuteAI", "Execute AI", "AI", "Executes the AI.", "Execute AI." )]
	public class ExecuteAITriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public ISparkAgentService sparkAgentService { get; set; }
        #endregion //Injects

        public override IEnumerator Execute()
		{
			sparkAgentService.ExecuteAI();

            yield break;
		}		
	}
}
