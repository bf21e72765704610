using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the player command service has executed a command (ExecuteCommandEndSignal). An
	/// optional command type parameter limits it to commands of that type or its subclasses.
	/// </summary>
	[TriggerEvent("PlayerCommandExecuted", "Player command executed", TriggerCateogy.Commands, "Fires when a player command has been executed.",
		"When a ({0}) command has been executed.", typeof(ExecuteCommandEndSignal))]
	public class PlayerCommandExecutedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Command type (optional)")]
		System.Type commandType { get { return GetParamValue<System.Type>(0); } }

		protected override bool OnSignal(object[] signalValues)
		{
			IPlayerCommand command = (IPlayerCommand)signalValues[0];
			if (command == null)
			{
				return false;
			}

			return !HasParam(0) || commandType.IsInstanceOfType(command);
		}
	}
}
