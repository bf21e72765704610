using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the UI element carrying the trigger id parameter is pressed (UITriggerPressedSignal,
	/// with the pressed element's id).
	/// </summary>
	[TriggerEvent("TriggerPressed", "UI trigger pressed", TriggerCateogy.UI, "Fires when a UI element with a trigger id is pressed.",
		"When ({0}) is pressed.", typeof(UITriggerPressedSignal))]
	public class TriggerPressedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Trigger id")]
		string triggerId { get { return GetParamValue<string>(0); } }

		protected override bool OnSignal(object[] signalValues)
		{
			string pressedId = (string)signalValues[0];
			return pressedId != null && pressedId == triggerId;
		}
	}
}
