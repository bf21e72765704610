/*
 * Returns the killed unit that an earlier step stored in the trigger's data bank under
 * KILLED_UNIT, reading the bank afresh on each GetValue call.
 */
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit that was killed, stored in KILLED_UNIT.
	/// </summary>
	[TriggerValue("KilledUnit", "Killed unit", TriggerCateogy.Unit, "killed unit")]
	public class KilledUnitValue : TriggerValue<UnitModel>
	{
		[TriggerDataBank("Killed unit (Databank)", "KILLED_UNIT", false)]
		private UnitModel bankValue
		{
			get { return dataBank.GetValue<UnitModel>("KILLED_UNIT"); }
		}

		public override UnitModel GetValue()
		{
			return bankValue;
		}
	}
}
