using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player's id.
	/// </summary>
	[TriggerValue("GetPlayerId", "Player ID", TriggerCateogy.Player, "ID of ({0})")]
	public class GetPlayerIdValue : TriggerValue<string>
	{
		/// <summary>
		/// This slot index and the one passed to GetParamValue below must stay equal.
		/// </summary>
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override string GetValue()
		{
			return player.id;
		}
	}
}
