using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether both values are the same player, compared by id; two nulls count as equal.
	/// </summary>
	[TriggerValue("IsPlayersEqual", "Players are equal", TriggerCateogy.Player, "({0}) is ({1})")]
	public class IsPlayersEqual : TriggerValue<bool>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel firstPlayer
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		[TriggerParam(1, "Other player")]
		private PlayerStateModel secondPlayer
		{
			get { return GetParamValue<PlayerStateModel>(1); }
		}

		public override bool GetValue()
		{
			PlayerStateModel first = firstPlayer;
			PlayerStateModel second = secondPlayer;

			if (first == null || second == null)
			{
				return first == second;
			}

			return first.id == second.id;
		}
	}
}
