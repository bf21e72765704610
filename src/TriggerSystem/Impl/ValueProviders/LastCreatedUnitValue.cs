using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit made by the last unit creation, stored in LAST_CREATED_UNIT by the creation event
	/// or the create unit action.
	/// </summary>
	[TriggerValue("LastCreatedUnit", "Last created unit", TriggerCateogy.Unit, "last created unit")]
	public class LastCreatedUnitValue : TriggerValue<UnitModel>
	{
		[TriggerDataBank("Created unit (Databank)", "LAST_CREATED_UNIT", false)]
		private UnitModel bankValue
		{
			get { return dataBank.GetValue<UnitModel>("LAST_CREATED_UNIT"); }
		}

		public override UnitModel GetValue()
		{
			return bankValue;
		}
	}
}
