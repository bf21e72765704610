using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The sum of two whole numbers.
	/// </summary>
	[TriggerValue("AddInts", "Add numbers", TriggerCateogy.Numbers, "({0}) + ({1})")]
	public class AddIntsTriggerValue : TriggerValue<int>
	{
		[TriggerParam(0, "First number")]
		private int first
		{
			get { return GetParamValue<int>(0); }
		}

		[TriggerParam(1, "Second number")]
		private int second
		{
			get { return GetParamValue<int>(1); }
		}

		public override int GetValue()
		{
			// Overflow wraps unless the build checks it: int.MaxValue + 1 gives int.MinValue.
			return first + second;
		}
	}
}
