using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit that attacked, as the attack event stored it in ATTACKING_UNIT.
	/// </summary>
	[TriggerValue("AttackingUnit", "Attacking unit", TriggerCateogy.Unit, "attacking unit")]
	public class AttackingUnitValue : TriggerValue<UnitModel>
	{
		[TriggerDataBank("Attacking unit (Databank)", "ATTACKING_UNIT", false)]
		private UnitModel bankValue
		{
			get { return dataBank.GetValue<UnitModel>("ATTACKING_UNIT"); }
		}

		public override UnitModel GetValue()
		{
			return bankValue;
		}
	}
}
