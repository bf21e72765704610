using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player who owned the killed unit, stored in KILLED_UNIT_OWNER.
	/// </summary>
	[TriggerValue("KilledUnitOwner", "Killed unit owner", TriggerCateogy.Player, "owner of the killed unit")]
	public class KilledUnitOwnerValue : TriggerValue<PlayerStateModel>
	{
		[TriggerDataBank("Killed unit owner (Databank)", "KILLED_UNIT_OWNER", false)]
		private PlayerStateModel bankValue
		{
			get { return dataBank.GetValue<PlayerStateModel>("KILLED_UNIT_OWNER"); }
		}

		public override PlayerStateModel GetValue()
		{
			return bankValue;
		}
	}
}
