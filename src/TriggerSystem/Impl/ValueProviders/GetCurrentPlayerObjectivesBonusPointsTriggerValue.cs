using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The objective bonus points of the player whose turn it is.
	/// </summary>
	[TriggerValue("GetCurrentPlayerObjectivesBonusPoints", "Current player bonus points", TriggerCateogy.Player, "bonus points of the current player")]
	public class GetCurrentPlayerObjectivesBonusPointsTriggerValue : TriggerValue<int>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override int GetValue()
		{
			return currentMatchService.currentMatch.state.currentPlayerState.objectivesBonusPoints;
		}
	}
}
