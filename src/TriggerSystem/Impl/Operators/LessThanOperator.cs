using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// True when the first number is strictly less than the second; ints are compared as floats.
	/// </summary>
	[TriggerValue("LessThan", "Less than", TriggerCateogy.Numbers, "({0}) < ({1})")]
	public class LessThanOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		float left { get { return GetParamValue<float>(0); } }

		[TriggerParam(1, Key = "Right")]
		float right { get { return GetParamValue<float>(1); } }

		public override bool GetValue()
		{
			return left < right;
		}
	}
}
