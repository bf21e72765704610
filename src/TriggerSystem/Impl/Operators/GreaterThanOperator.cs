using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// True when the first number is strictly greater than the second; ints are compared as floats.
	/// </summary>
	[TriggerValue("GreaterThan", "Greater than", TriggerCateogy.Numbers, "({0}) > ({1})")]
	public class GreaterThanOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		float left { get { return GetParamValue<float>(0); } }

		[TriggerParam(1, Key = "Right")]
		float right { get { return GetParamValue<float>(1); } }

		public override bool GetValue()
		{
			return left > right;
		}
	}
}
