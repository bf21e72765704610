using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The value of a counter kept by IncreaseCounter and DecreaseCounter; a counter never set
	/// reads 0.
	/// </summary>
	[TriggerValue("GetCounter", "Counter value", TriggerCateogy.Numbers, "({0}) counter")]
	public class GetCounterValueProvider : TriggerValue<int>
	{
		[TriggerParam(0, "Counter Name")]
		private string counterId
		{
			get { return GetParamValue<string>(0); }
		}

		public override int GetValue()
		{
			// The data bank throws for a name it does not hold; that counter has not been used yet.
			try
			{
				return dataBank.GetValue<int>(counterId);
			}
			catch (System.Exception)
			{
				return 0;
			}
		}
	}
}
