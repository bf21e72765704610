using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the player command service has executed an EndTurnPlayerCommand; other commands pass
	/// the signal without firing.
	/// </summary>
	[TriggerEvent("OnEndTurnCommand", "On end turn command", TriggerCateogy.Commands, "Fires when an end turn command has been executed.",
		"When a turn is ended.", typeof(ExecuteCommandEndSignal))]
	public class OnEndTurnCommandTriggerEvent : TriggerEvent
	{

		protected override bool OnSignal(object[] signalValues)
		{
			return signalValues[0] is EndTurnPlayerCommand;
		}
	}
}
