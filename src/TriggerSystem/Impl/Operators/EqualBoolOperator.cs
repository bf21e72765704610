using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// True when both booleans are the same, both true or both false.
	/// </summary>
	[TriggerValue("EqualBool", "Boolean equals", TriggerCateogy.Booleans, "({0}) == ({1})")]
	public class EqualBoolOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		bool left { get { return GetParamValue<bool>(0); } }

		[TriggerParam(1, Key = "Right")]
		bool right { get { return GetParamValue<bool>(1); } }

		public override bool GetValue()
		{
			return left == right;
		}
	}
}
