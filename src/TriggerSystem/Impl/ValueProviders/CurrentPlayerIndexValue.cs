using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The index of the player whose turn it is, counted from 0.
	/// </summary>
	[TriggerValue("CurrentPlayerIndex", "Current player index", TriggerCateogy.Player, "index of the current player")]
	public class CurrentPlayerIndexValue : TriggerValue<int>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override int GetValue()
		{
			return currentMatchService.currentMatch.state.playerStates.currentPlayerStateIndex;
		}
	}
}
