using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The match player that belongs to the signed-in user.
	/// </summary>
	[TriggerValue("GetUserPlayer", "User player", TriggerCateogy.Player, "user player")]
	public class GetUserPlayerValueProvider : TriggerValue<PlayerStateModel>
	{
		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		public override PlayerStateModel GetValue()
		{
			return matchPlayers.userPlayer;
		}
	}
}
