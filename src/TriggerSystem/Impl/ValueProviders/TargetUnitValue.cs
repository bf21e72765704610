using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit that was attacked, as the attack event stored it in TARGET_UNIT.
	/// </summary>
	[TriggerValue("TargetUnit", "Target unit", TriggerCateogy.Unit, "target unit")]
	public class TargetUnitValue : TriggerValue<UnitModel>
	{
		[TriggerDataBank("Attacked unit (Databank)", "TARGET_UNIT", false)]
		private UnitModel bankValue
		{
			get { return dataBank.GetValue<UnitModel>("TARGET_UNIT"); }
		}

		public override UnitModel GetValue()
		{
			return bankValue;
		}
	}
}
