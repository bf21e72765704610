using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The player owning the unit.
	/// </summary>
	[TriggerValue("GetUnitOwner", "Unit owner", TriggerCateogy.Player, "owner of ({0})")]
	public class GetUnitOwnerTriggerValue : TriggerValue<PlayerStateModel>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override PlayerStateModel GetValue()
		{
			// The owner stored on the unit, which need not be the player whose turn it is (see
			// GetCurrentPlayer).
			return unit.owner;
		}
	}
}
