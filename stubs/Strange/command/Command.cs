// Replacement for StrangeIoC's Command: the base class of the game's commands (Execute, Retain/Release, Fail, Restore).
using System;
using strange.extensions.command.api;
using strange.extensions.injector.api;

namespace strange.extensions.command.impl
{
	public class Command : ICommand
	{
		public Command()
		{
		}

		/// <summary>The binder that runs the command; Release and Fail report to it.</summary>
		[Inject]
		public ICommandBinder commandBinder { get; set; }

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public object data { get; set; }

		public bool cancelled { get; set; }

		public bool IsClean { get; set; }

		public int sequenceId { get; set; }

		/// <summary>Set by Retain: the command goes on after Execute returns, until Release.</summary>
		public bool retain { get; protected set; }

		public virtual void Execute()
		{
			throw new CommandException("You must override the Execute method in every Command", CommandExceptionType.EXECUTE_OVERRIDE);
		}

		public virtual void Retain()
		{
			retain = true;
		}

		public virtual void Release()
		{
			retain = false;
			if (commandBinder != null)
			{
				commandBinder.ReleaseCommand(this);
			}
		}

		public virtual void Fail()
		{
			if (commandBinder != null)
			{
				commandBinder.Stop(this);
			}
		}

		public void Cancel()
		{
			cancelled = true;
		}

		/// <summary>Clears the injected properties before the command goes back to its pool.</summary>
		public virtual void Restore()
		{
			if (injectionBinder != null)
			{
				injectionBinder.injector.Uninject(this);
			}
			IsClean = true;
		}
	}
}
