using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// The match player with the most objective bonus points; null when two or more players share
	/// the top score, so a tie has no winner.
	/// </summary>
	[TriggerValue("GetPlayerWithBiggestBonusScore", "Player with biggest bonus score", TriggerCateogy.Player, "player with the biggest bonus score")]
	public class GetPlayerWithBiggestBonusScoreTriggerValue : TriggerValue<PlayerStateModel>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override PlayerStateModel GetValue()
		{
			PlayerStateCollection playerStates = currentMatchService.currentMatch.state.playerStates;
			PlayerStateModel bestPlayer = null;
			bool isTied = false;

			for (int i = 0; i < playerStates.Count; i++)
			{
				PlayerStateModel player = playerStates[i];
				if (bestPlayer == null || player.objectivesBonusPoints > bestPlayer.objectivesBonusPoints)
				{
					bestPlayer = player;
					isTied = false;
				}
				else if (player.objectivesBonusPoints == bestPlayer.objectivesBonusPoints)
				{
					isTied = true;
				}
			}

			return isTied ? null : bestPlayer;
		}
	}
}
