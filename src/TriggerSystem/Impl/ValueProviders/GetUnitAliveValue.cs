using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the unit still has hit points.
	/// </summary>
	[TriggerValue("GetUnitAlive", "Unit alive", TriggerCateogy.Unit, "whether ({0}) is alive")]
	public class GetUnitAliveValue : TriggerValue<bool>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override bool GetValue()
		{
			return unit.IsAlive();
		}
	}
}
