using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the battle flow starts a player's turn (StartPlayerTurnSignal). An optional player
	/// parameter limits it to that player's turn; the current player is kept in the data bank as
	/// TRIGGERING_PLAYER.
	/// </summary>
	[TriggerEvent("PlayerTurnStarted", "Player turn started", TriggerCateogy.Player, "Fires when a player's turn starts.",
		"When the turn of ({0}) starts.", typeof(StartPlayerTurnSignal))]
	public class PlayerTurnStartedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Player (optional)")]
		PlayerStateModel player { get { return GetParamValue<PlayerStateModel>(0); } }

		[TriggerDataBank("The player whose turn starts.", "TRIGGERING_PLAYER")]
		PlayerStateModel triggeringPlayer { set { SetRoundValue("TRIGGERING_PLAYER", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			BattleFlowBlackboard battleFlow = (BattleFlowBlackboard)signalValues[0];
			PlayerStateModel currentPlayer = battleFlow.currentMatch.state.currentPlayerState;
			if (HasParam(0) && player != currentPlayer)
			{
				return false;
			}

			triggeringPlayer = currentPlayer;
			return true;
		}
	}
}
