using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// Compares two numbers as floats, so an int and a float may be compared: 3 equals 3.0.
	/// </summary>
	[TriggerValue("EqualNumber", "Number equals", TriggerCateogy.Numbers, "({0}) == ({1})")]
	public class EqualNumberOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		float left { get { return GetParamValue<float>(0); } }

		[TriggerParam(1, Key = "Right")]
		float right { get { return GetParamValue<float>(1); } }

		public override bool GetValue()
		{
			return left == right;
		}
	}
}
