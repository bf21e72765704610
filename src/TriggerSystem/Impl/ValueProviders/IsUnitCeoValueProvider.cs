using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the unit is a CEO, that is a chief unit.
	/// </summary>
	[TriggerValue("IsUnitCeo", "Is unit CEO", TriggerCateogy.Unit, "whether ({0}) is a CEO")]
	public class IsUnitCeoValueProvider : TriggerValue<bool>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override bool GetValue()
		{
			return unit.isChief;
		}
	}
}
