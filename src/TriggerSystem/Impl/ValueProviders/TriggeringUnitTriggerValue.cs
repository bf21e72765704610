using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit the firing event was about, stored in TRIGGERING_UNIT.
	/// </summary>
	[TriggerValue("TriggeringUnit", "Triggering unit", TriggerCateogy.Unit, "triggering unit")]
	public class TriggeringUnitTriggerValue : TriggerValue<UnitModel>
	{
		[TriggerDataBank("Triggering unit (Databank)", "TRIGGERING_UNIT", false)]
		private UnitModel bankValue
		{
			get { return dataBank.GetValue<UnitModel>("TRIGGERING_UNIT"); }
		}

		public override UnitModel GetValue()
		{
			return bankValue;
		}
	}
}
