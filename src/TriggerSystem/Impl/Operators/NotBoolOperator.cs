using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// Negates one boolean, e.g. to make a condition of "the objective is not complete".
	/// </summary>
	[TriggerValue("NotBool", "Not", TriggerCateogy.Booleans, "not ({0})")]
	public class NotBoolOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Value")]
		bool operand { get { return GetParamValue<bool>(0); } }

		public override bool GetValue()
		{
			return !operand;
		}
	}
}
