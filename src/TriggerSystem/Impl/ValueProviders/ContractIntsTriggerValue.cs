using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The second whole number taken from the first, for example 5 and 2 give 3.
	/// </summary>
	[TriggerValue("ContractInts", "Subtract numbers", TriggerCateogy.Numbers, "({0}) - ({1})")]
	public class ContractIntsTriggerValue : TriggerValue<int>
	{
		[TriggerParam(0, "Number")]
		private int first
		{
			get { return GetParamValue<int>(0); }
		}

		[TriggerParam(1, "Number to take away")]
		private int second
		{
			get { return GetParamValue<int>(1); }
		}

		public override int GetValue()
		{
			return first - second;
		}
	}
}
