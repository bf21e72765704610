using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit's type id.
	/// </summary>
	[TriggerValue("GetUnitType", "Unit type", TriggerCateogy.Unit, "type of ({0})")]
	public class GetUnitTypeValue : TriggerValue<string>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override string GetValue()
		{
			// The type comes from the unit's id field; unitClass is what GetUnitClass returns.
			return unit.id;
		}
	}
}
