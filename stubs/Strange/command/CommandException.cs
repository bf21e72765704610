// Replacement for StrangeIoC's command exception and its kinds.
using System;

namespace strange.extensions.command.api
{
	public enum CommandExceptionType
	{
		/// <summary>A command did not override Execute.</summary>
		EXECUTE_OVERRIDE,
		/// <summary>A bound command class is not an ICommand.</summary>
		BAD_COMMAND_TYPE,
	}

	public class CommandException : Exception
	{
		public CommandException(string message, CommandExceptionType type) : base(message)
		{
			this.type = type;
		}

		public CommandExceptionType type { get; private set; }
	}
}
