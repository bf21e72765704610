using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player the firing event was about, stored in TRIGGERING_PLAYER.
	/// </summary>
	[TriggerValue("TriggeringPlayer", "Triggering player", TriggerCateogy.Player, "triggering player")]
	public class TriggeringPlayerValue : TriggerValue<PlayerStateModel>
	{
		[TriggerDataBank("Triggering player (Databank)", "TRIGGERING_PLAYER", false)]
		private PlayerStateModel bankValue
		{
			get { return dataBank.GetValue<PlayerStateModel>("TRIGGERING_PLAYER"); }
		}

		public override PlayerStateModel GetValue()
		{
			return bankValue;
		}
	}
}
