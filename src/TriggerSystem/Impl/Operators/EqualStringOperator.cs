using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// True when both texts are equal, compared ordinally and case-sensitively; two nulls are equal.
	/// </summary>
	[TriggerValue("EqualString", "String equals", TriggerCateogy.Strings, "({0}) == ({1})")]
	public class EqualStringOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		string left { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Right")]
		string right { get { return GetParamValue<string>(1); } }

		public override bool GetValue()
		{
			return string.Equals(left, right);
		}
	}
}
