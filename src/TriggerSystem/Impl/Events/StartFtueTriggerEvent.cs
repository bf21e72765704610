using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires on StartFtueSignal, which the FTUE intro (or the initial screen, when the intro is
	/// skipped) dispatches; the global tutorial triggers start from it.
	/// </summary>
	[TriggerEvent("StartFtue", "Start FTUE", TriggerCateogy.Ftue, "Fires when the first-time user experience starts.",
		"When the FTUE starts.", typeof(StartFtueSignal))]
	public class StartFtueTriggerEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			return true;
		}
	}
}
