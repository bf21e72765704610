using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until a player command of the named class has been executed, for example
	/// "EndTurnPlayerCommand" (the "PlayerCommand" ending may be left out).
	/// </summary>
	[TriggerAction("WaitForCommand", "Wait for command", "Match", "Waits until a player command of the given type is executed.", "Wait until a ({0}) command is executed.")]
	public class WaitForCommandTriggerAction : BaseWaitForCommandTriggerAction
	{
		private const string COMMAND_SUFFIX = "PlayerCommand";

		[TriggerParam(0, "Command type")]
		private string commandType
		{
			get { return GetParamValue<string>(0); }
		}

		private string expectedCommandName;

		protected override void Setup()
		{
			// Read once, so the name does not change while waiting.
			expectedCommandName = commandType;
		}

		protected override bool ValidateCommand(IPlayerCommand command)
		{
			if (command == null || expectedCommandName == null)
			{
				return false;
			}

			string commandName = command.GetType().Name;
			return commandName == expectedCommandName || commandName == expectedCommandName + COMMAND_SUFFIX;
		}
	}
}
