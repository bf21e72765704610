using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Whether the first-time user flow is running.
	/// </summary>
	[TriggerValue("IsFtueFlow", "Is FTUE flow", TriggerCateogy.Ftue, "whether the FTUE is running")]
	public class IsFtueFlowTriggerValue : TriggerValue<bool>
	{
		public override bool GetValue()
		{
			return Ftue.isFtueFlow;
		}
	}
}
