using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when a new turn waits for its player controller (BattleFlowPlayerTurnStateEnteredSignal, which
	/// WaitForStartNewTurnSignal dispatches once the match is shown and a pass-and-play handoff is confirmed).
	/// </summary>
	[TriggerEvent("PlayerTurnStateEntered", "Player turn state entered", TriggerCateogy.Match, "Fires when a new turn waits for its player controller.",
		"When a turn waits for its player controller.", typeof(BattleFlowPlayerTurnStateEnteredSignal))]
	public class PlayerTurnStateEnteredTriggerEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			return true;
		}
	}
}
