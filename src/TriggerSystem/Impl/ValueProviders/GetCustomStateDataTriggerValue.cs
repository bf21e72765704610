using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The custom state text SetCustomStateData stored on the player.
	/// </summary>
	[TriggerValue("GetCustomStateData", "Custom state data", TriggerCateogy.Player, "custom state data of ({0})")]
	public class GetCustomStateDataTriggerValue : TriggerValue<string>
	{
		[TriggerParam(0, "Player")]
		private PlayerStateModel player
		{
			get { return GetParamValue<PlayerStateModel>(0); }
		}

		public override string GetValue()
		{
			return player.customStateData;
		}
	}
}
