using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// True when one boolean is true and the other false.
	/// </summary>
	[TriggerValue("NotEqualBool", "Boolean not equals", TriggerCateogy.Booleans, "({0}) != ({1})")]
	public class NotEqualBoolOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		bool left { get { return GetParamValue<bool>(0); } }

		[TriggerParam(1, Key = "Right")]
		bool right { get { return GetParamValue<bool>(1); } }

		public override bool GetValue()
		{
			return left != right;
		}
	}
}
