using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// How many end turn commands the match has stored so far, counted over every turn group of the
	/// match's commands.
	/// </summary>
	[TriggerValue("FtueTotalEndTurn", "Total end turns", TriggerCateogy.Ftue, "number of ended turns")]
	public class FtueTotalEndTurnValue : TriggerValue<int>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override int GetValue()
		{
			IPlayerCommandContainer turnActions = currentMatchService.currentMatch.turnActions;
			int endTurnCount = 0;

			for (int turnIndex = 0; turnIndex < turnActions.totalTurns; turnIndex++)
			{
				List<IPlayerCommand> turnCommands = turnActions.GetTurnCommands(turnIndex);
				for (int i = 0; i < turnCommands.Count; i++)
				{
					if (turnCommands[i] is EndTurnPlayerCommand)
					{
						endTurnCount++;
					}
				}
			}

			return endTurnCount;
		}
	}
}
