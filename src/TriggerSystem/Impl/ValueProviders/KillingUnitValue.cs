using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit that made the kill. KILLING_UNIT is read when an event stored it; otherwise, as
	/// kills come from attacks, the attacker of the attack this trigger saw (ATTACKING_UNIT).
	/// </summary>
	[TriggerValue("KillingUnit", "Killing unit", TriggerCateogy.Unit, "killing unit")]
	public class KillingUnitValue : TriggerValue<UnitModel>
	{
		[TriggerDataBank("Killing unit (Databank)", "KILLING_UNIT", false)]
		private UnitModel killingUnit
		{
			get { return dataBank.GetValue<UnitModel>("KILLING_UNIT"); }
		}

		[TriggerDataBank("Attacking unit (Databank)", "ATTACKING_UNIT", false)]
		private UnitModel attackingUnit
		{
			get { return dataBank.GetValue<UnitModel>("ATTACKING_UNIT"); }
		}

		public override UnitModel GetValue()
		{
			// The data bank throws for a name it does not hold.
			try
			{
				return killingUnit;
			}
			catch (System.Exception)
			{
				return attackingUnit;
			}
		}
	}
}
