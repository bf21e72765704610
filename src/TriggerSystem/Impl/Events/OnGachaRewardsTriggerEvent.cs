using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires on every OnGachaRewardsSignal.
	/// </summary>
	[TriggerEvent("OnGachaRewards", "On gacha rewards", TriggerCateogy.UI, "Fires when the gacha rewards are shown.",
		"When the gacha rewards are shown.", typeof(OnGachaRewardsSignal))]
	public class OnGachaRewardsTriggerEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			// Always true, so every signal fires the event whatever its values.
			return true;
		}
	}
}
