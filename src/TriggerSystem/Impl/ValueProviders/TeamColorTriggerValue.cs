using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The color the game paints the player's pieces in, as seen by the local player.
	/// </summary>
	[TriggerValue("TeamColor", "Team color", TriggerCateogy.Team, "color of ({0})")]
	public class TeamColorTriggerValue : TriggerValue<Color>
	{
		[Inject]
		public IPlayerColorService playerColorService { get; set; }

		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override Color GetValue()
		{
			return playerColorService.GetPlayerColor(player);
		}
	}
}
