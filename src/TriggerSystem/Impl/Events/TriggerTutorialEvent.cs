using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires on every TriggerTutorialSignal.
	/// </summary>
	[TriggerEvent("TriggerTutorial", "Trigger tutorial", TriggerCateogy.Ftue, "Fires when the game asks for the tutorial.",
		"When the tutorial is asked for.", typeof(TriggerTutorialSignal))]
	public class TriggerTutorialEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			// Always true, so every signal fires the event whatever its values.
			return true;
		}
	}
}
