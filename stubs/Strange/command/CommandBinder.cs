// Replacement for StrangeIoC's command binder: binds triggers to commands, creates and injects the commands, runs them in sequence or in parallel.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

namespace strange.extensions.command.impl
{
	/// <summary>
	/// Runs the commands bound to a trigger. Each command is created (or taken from its pool), injected with the
	/// trigger's values bound by their types for that injection, and executed. A command that did not Retain() is done
	/// when Execute returns; a retained one when it calls Release(). In a sequence the next command starts when the one
	/// before is done; Fail() (Stop) ends the sequence. A Once() binding is removed when it runs.
	/// </summary>
	public class CommandBinder : ICommandBinder
	{
		private readonly Dictionary<object, ICommandBinding> bindings = new Dictionary<object, ICommandBinding>();
		private readonly Dictionary<Type, Stack<ICommand>> pools = new Dictionary<Type, Stack<ICommand>>();
		private readonly HashSet<ICommand> fromPooledBindings = new HashSet<ICommand>();
		private readonly HashSet<ICommand> executing = new HashSet<ICommand>();
		private readonly HashSet<ICommand> doneWhileExecuting = new HashSet<ICommand>();

		/// <summary>Commands of parallel bindings that are running.</summary>
		protected HashSet<ICommand> activeCommands = new HashSet<ICommand>();

		/// <summary>Commands of sequences that are running, with their binding (to start the next one).</summary>
		protected Dictionary<ICommand, ICommandBinding> activeSequences = new Dictionary<ICommand, ICommandBinding>();

		/// <summary>Whether Pooled() bindings reuse their commands.</summary>
		protected bool usePooling = true;

		public CommandBinder()
		{
		}

		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public ICommandBinding Bind<T>()
		{
			return Bind(typeof(T));
		}

		public virtual ICommandBinding Bind(object key)
		{
			ICommandBinding binding;
			if (!bindings.TryGetValue(key, out binding))
			{
				binding = new CommandBinding(key);
				bindings[key] = binding;
			}
			return binding;
		}

		public ICommandBinding GetBinding<T>()
		{
			return GetBinding(typeof(T));
		}

		public ICommandBinding GetBinding(object key)
		{
			ICommandBinding binding;
			bindings.TryGetValue(key, out binding);
			return binding;
		}

		public void Unbind<T>()
		{
			Unbind(typeof(T));
		}

		public virtual void Unbind(object key)
		{
			bindings.Remove(key);
		}

		public virtual void ReactTo(object key, object data)
		{
			ICommandBinding binding = GetBinding(key);
			if (binding == null)
			{
				return;
			}
			if (binding.isOneOff)
			{
				Unbind(key);
			}
			if (binding.isSequence)
			{
				next(binding, data, 0);
				return;
			}
			Type[] commands = binding.commands;
			for (int i = 0; i < commands.Length; i++)
			{
				ICommand command = invokeCommand(commands[i], binding, data, i);
				ReleaseCommand(command);
			}
		}

		public virtual void ReleaseCommand(ICommand command)
		{
			if (command.retain)
			{
				return;
			}
			if (activeCommands.Contains(command))
			{
				activeCommands.Remove(command);
				disposeCommand(command);
			}
			else if (activeSequences.ContainsKey(command))
			{
				ICommandBinding binding = activeSequences[command];
				object data = command.data;
				int depth = command.sequenceId + 1;
				activeSequences.Remove(command);
				next(binding, data, depth);
				disposeCommand(command);
			}
		}

		public virtual void Stop(object key)
		{
			ICommand command = key as ICommand;
			if (command != null)
			{
				if (activeSequences.Remove(command) || activeCommands.Remove(command))
				{
					disposeCommand(command);
				}
				return;
			}
			List<ICommand> stopped = new List<ICommand>();
			foreach (KeyValuePair<ICommand, ICommandBinding> pair in activeSequences)
			{
				if (Equals(pair.Value.key, key))
				{
					stopped.Add(pair.Key);
				}
			}
			foreach (ICommand running in stopped)
			{
				activeSequences.Remove(running);
				running.Cancel();
				disposeCommand(running);
			}
		}

		/// <summary>Starts the command at place depth of a sequence; past the last one the sequence is over.</summary>
		protected virtual void next(ICommandBinding binding, object data, int depth)
		{
			Type[] commands = binding.commands;
			if (depth < commands.Length)
			{
				ICommand command = invokeCommand(commands[depth], binding, data, depth);
				ReleaseCommand(command);
			}
		}

		/// <summary>Creates the command, records it as running and executes it.</summary>
		protected virtual ICommand invokeCommand(Type type, ICommandBinding binding, object data, int depth)
		{
			ICommand command = createCommand(type, binding, data);
			command.sequenceId = depth;
			if (binding.isSequence)
			{
				activeSequences[command] = binding;
			}
			else
			{
				activeCommands.Add(command);
			}
			executing.Add(command);
			try
			{
				command.Execute();
			}
			catch
			{
				activeSequences.Remove(command);
				activeCommands.Remove(command);
				doneWhileExecuting.Remove(command);
				throw;
			}
			finally
			{
				executing.Remove(command);
			}
			// A pooled command that finished inside its own Execute is restored only now that Execute has returned.
			if (doneWhileExecuting.Remove(command))
			{
				disposeCommand(command);
			}
			return command;
		}

		/// <summary>
		/// A command for the binding: from its pool, or new from getCommand. The trigger's values are bound by their
		/// types while it is injected.
		/// </summary>
		protected virtual ICommand createCommand(Type type, ICommandBinding binding, object data)
		{
			bool pooled = usePooling && binding.isPooled;
			InjectionBinder binder = injectionBinder as InjectionBinder;
			IList<KeyValuePair<Type, object>> values = commandValues(binding, data);
			if (binder != null)
			{
				binder.PushTemporaryValues(values);
			}
			ICommand command;
			try
			{
				Stack<ICommand> pool;
				if (pooled && pools.TryGetValue(type, out pool) && pool.Count > 0)
				{
					command = pool.Pop();
					injectionBinder.injector.Inject(command, false);
					command.IsClean = false;
				}
				else
				{
					command = getCommand(type);
				}
			}
			finally
			{
				if (binder != null)
				{
					binder.PopTemporaryValues();
				}
			}
			if (pooled)
			{
				fromPooledBindings.Add(command);
			}
			command.data = data;
			command.cancelled = false;
			return command;
		}

		/// <summary>A new, injected instance of the command class.</summary>
		protected virtual ICommand getCommand(Type type)
		{
			return (ICommand)injectionBinder.injector.Instantiate(type);
		}

		/// <summary>The values bound by type while a command of the binding is injected: here the data itself.</summary>
		protected virtual IList<KeyValuePair<Type, object>> commandValues(ICommandBinding binding, object data)
		{
			List<KeyValuePair<Type, object>> values = new List<KeyValuePair<Type, object>>();
			if (data != null)
			{
				values.Add(new KeyValuePair<Type, object>(data.GetType(), data));
			}
			return values;
		}

		/// <summary>A finished command of a Pooled() binding goes back to its pool.</summary>
		private void disposeCommand(ICommand command)
		{
			if (!fromPooledBindings.Contains(command))
			{
				return;
			}
			if (executing.Contains(command))
			{
				doneWhileExecuting.Add(command);
				return;
			}
			fromPooledBindings.Remove(command);
			command.Restore();
			Stack<ICommand> pool;
			if (!pools.TryGetValue(command.GetType(), out pool))
			{
				pool = new Stack<ICommand>();
				pools[command.GetType()] = pool;
			}
			pool.Push(command);
		}
	}
}
