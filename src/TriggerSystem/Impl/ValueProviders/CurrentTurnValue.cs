using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The turn number of the current match.
	/// </summary>
	[TriggerValue("CurrentTurn", "Current turn", TriggerCateogy.Match, "current turn")]
	public class CurrentTurnValue : TriggerValue<int>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override int GetValue()
		{
			return currentMatchService.currentMatch.state.currentTurn;
		}
	}
}
