using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The match player at the given index, counted from 0 in turn order.
	/// </summary>
	[TriggerValue("GetPlayerByIndex", "Player by index", TriggerCateogy.Player, "player ({0})")]
	public class GetPlayerByIndexValueProvider : TriggerValue<PlayerStateModel>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "Player index")]
		private int playerIndex
		{
			get { return GetParamValue<int>(0); }
		}

		public override PlayerStateModel GetValue()
		{
			return currentMatchService.currentMatch.state.playerStates.GetPlayerState(playerIndex);
		}
	}
}
