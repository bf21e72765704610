/*
 * Looks up the opponent of the player given as trigger parameter 0, going through the injected
 * current-match service to the match's player states.
 */
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player facing the given player in the current match.
	/// </summary>
	[TriggerValue("GetOpponent", "Opponent", TriggerCateogy.Player, "opponent of ({0})")]
	public class GetOpponentValue : TriggerValue<PlayerStateModel>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override PlayerStateModel GetValue()
		{
			// Every link in this chain is dereferenced unchecked, so a match must be current.
			return currentMatchService.currentMatch.state.playerStates.GetOpponent(player);
		}
	}
}
