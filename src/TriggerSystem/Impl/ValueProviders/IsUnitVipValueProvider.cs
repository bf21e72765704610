using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the unit is marked VIP.
	/// </summary>
	[TriggerValue("IsUnitVip", "Is unit VIP", TriggerCateogy.Unit, "whether ({0}) is a VIP")]
	public class IsUnitVipValueProvider : TriggerValue<bool>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override bool GetValue()
		{
			// Read on each evaluation; this provider caches nothing between trigger checks.
			return unit.isVip;
		}
	}
}
