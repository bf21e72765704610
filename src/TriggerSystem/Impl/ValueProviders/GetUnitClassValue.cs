using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit's class id.
	/// </summary>
	[TriggerValue("GetUnitClass", "Unit class", TriggerCateogy.Unit, "class of ({0})")]
	public class GetUnitClassValue : TriggerValue<string>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override string GetValue()
		{
			// Returns unitClass; GetUnitType returns the unit's id instead.
			return unit.unitClass;
		}
	}
}
