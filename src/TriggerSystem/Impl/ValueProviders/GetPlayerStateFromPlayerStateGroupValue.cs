using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player at the given index of a player group, or null when the group has fewer players.
	/// </summary>
	[TriggerValue("GetPlayerStateFromPlayerStateGroup", "Player in group", TriggerCateogy.Player, "player ({1}) of ({0})")]
	public class GetPlayerStateFromPlayerStateGroupValue : TriggerValue<PlayerStateModel>
	{
		[TriggerParam(0, "Player group")]
		private PlayerStateCollection playerStateGroup
		{
			get { return GetParamValue<PlayerStateCollection>(0); }
		}

		[TriggerParam(1, "Index in group")]
		private int playerIndex
		{
			get { return GetParamValue<int>(1); }
		}

		public override PlayerStateModel GetValue()
		{
			if (playerIndex < 0 || playerIndex >= playerStateGroup.Count)
			{
				return null;
			}

			return playerStateGroup[playerIndex];
		}
	}
}
