/*
 * Trigger action that overwrites the current match's turn counter with a value taken from a
 * trigger parameter.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction(
		 _uid: "SetCurrentTurn",
		 _name: "Set the current turn",
		 _category: "Ftue",
		 _description: "Sets the current turn to a value",
		 _summaryFormat: "Set the current turn to ({0}).")]
	public class SetCurrentTurnTriggerAction : TriggerAction
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, Key = "Turn")]
		int turnValue { get { return GetParamValue<int>(0); } }

		public override IEnumerator Execute()
		{
			// Stores one less than the parameter. A Turn value of 3 writes 2 into currentTurn, and
			// a value of 0 writes -1.
			currentMatchService.currentMatch.state.currentTurn = turnValue - 1;
			yield break;
		}
	}
}
