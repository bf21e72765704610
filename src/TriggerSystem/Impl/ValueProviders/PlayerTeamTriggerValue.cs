using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The id of the player's team, for example ally or enemy.
	/// </summary>
	[TriggerValue("PlayerTeam", "Player team", TriggerCateogy.Team, "team of ({0})")]
	public class PlayerTeamTriggerValue : TriggerValue<string>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override string GetValue()
		{
			return player.team.id;
		}
	}
}
