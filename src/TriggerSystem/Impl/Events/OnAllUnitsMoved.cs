using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the end turn button sees that every unit of the current player has moved
	/// (AllUnitsMovedSignal). An optional player parameter limits it to that player; the player is kept
	/// in the data bank as TRIGGERING_PLAYER.
	/// </summary>
	[TriggerEvent("OnAllUnitsMoved", "On all units moved", TriggerCateogy.Player, "Fires when every unit of a player has moved this turn.",
		"When all units of ({0}) have moved.", typeof(AllUnitsMovedSignal))]
	public class OnAllUnitsMoved : TriggerEvent
	{
		[TriggerParam(0, Key = "Player (optional)")]
		PlayerStateModel player { get { return GetParamValue<PlayerStateModel>(0); } }

		[TriggerDataBank("The player whose units have all moved.", "TRIGGERING_PLAYER")]
		PlayerStateModel triggeringPlayer { set { SetRoundValue("TRIGGERING_PLAYER", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			PlayerStateModel movedPlayer = (PlayerStateModel)signalValues[0];
			if (HasParam(0) && player != movedPlayer)
			{
				return false;
			}

			triggeringPlayer = movedPlayer;
			return true;
		}
	}
}
