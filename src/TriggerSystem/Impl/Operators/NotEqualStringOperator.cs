using RalveZa.TriggerSystem.Bridge;
using RalveZa.TriggerSystem.Impl;

namespace RalveZa.TriggerSystem.Impl.Operators
{
	/// <summary>
	/// True when the texts differ, compared ordinally and case-sensitively.
	/// </summary>
	[TriggerValue("NotEqualString", "String not equals", TriggerCateogy.Strings, "({0}) != ({1})")]
	public class NotEqualStringOperator : TriggerValue<bool>
	{
		[TriggerParam(0, Key = "Left")]
		string left { get { return GetParamValue<string>(0); } }

		[TriggerParam(1, Key = "Right")]
		string right { get { return GetParamValue<string>(1); } }

		public override bool GetValue()
		{
			// Two nulls count as equal, while null and an empty string differ.
			return !string.Equals(left, right);
		}
	}
}
