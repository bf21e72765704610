using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player whose turn it is.
	/// </summary>
	[TriggerValue("GetCurrentPlayer", "Current player", TriggerCateogy.Player, "current player")]
	public class GetCurrentPlayerValueProvider : TriggerValue<PlayerStateModel>
	{
		/// <summary>
		/// Injected before GetValue runs; the match is read anew on each call, so a turn change
		/// shows at once.
		/// </summary>
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		public override PlayerStateModel GetValue()
		{
			return currentMatchService.currentMatch.state.currentPlayerState;
		}
	}
}
