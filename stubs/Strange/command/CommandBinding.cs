// Replacement for StrangeIoC's command binding: the chained To/Once/InSequence/InParallel/Pooled calls on one trigger.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// Holds a trigger's command types in bind order and its once, sequence and pooled flags; To
	/// rejects types that are not ICommand.
	/// </summary>
	public class CommandBinding : ICommandBinding
	{
		private readonly List<Type> commandTypes = new List<Type>();

		/// <summary>The types of the values the trigger dispatches (a signal's GetTypes), bound for the commands' injection.</summary>
		internal List<Type> valueTypes;

		public CommandBinding(object key)
		{
			this.key = key;
		}

		public object key { get; private set; }

		public Type[] commands
		{
			get
			{
				return commandTypes.ToArray();
			}
		}

		public bool isOneOff { get; private set; }

		public bool isSequence { get; private set; }

		public bool isPooled { get; private set; }

		public ICommandBinding To<T>()
		{
			return To(typeof(T));
		}

		public ICommandBinding To(Type command)
		{
			if (command == null || !typeof(ICommand).IsAssignableFrom(command))
			{
				throw new CommandException("Cannot bind " + command + " to " + key + ": it is not an ICommand", CommandExceptionType.BAD_COMMAND_TYPE);
			}
			commandTypes.Add(command);
			return this;
		}

		public ICommandBinding Once()
		{
			isOneOff = true;
			return this;
		}

		public ICommandBinding InSequence()
		{
			isSequence = true;
			return this;
		}

		public ICommandBinding InParallel()
		{
			isSequence = false;
			return this;
		}

		public ICommandBinding Pooled()
		{
			isPooled = true;
			return this;
		}
	}
}
