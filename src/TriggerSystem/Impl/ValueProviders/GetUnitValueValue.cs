using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit's point value.
	/// </summary>
	[TriggerValue("GetUnitValue", "Unit value", TriggerCateogy.Unit, "point value of ({0})")]
	public class GetUnitValueValue : TriggerValue<int>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override int GetValue()
		{
			// Read from the unit on each call, so a change to pointValue shows at once.
			return unit.pointValue;
		}
	}
}
