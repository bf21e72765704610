// Replacement for StrangeIoC's command binding interface: a trigger (signal type) bound to a list of commands run in sequence or in parallel.
using System;

namespace strange.extensions.command.api
{
	public interface ICommandBinding
	{
		/// <summary>The trigger: the signal type (or signal) that runs the commands.</summary>
		object key { get; }

		/// <summary>The command classes, in the order they were bound.</summary>
		Type[] commands { get; }

		bool isOneOff { get; }

		bool isSequence { get; }

		bool isPooled { get; }

		ICommandBinding To<T>();

		ICommandBinding To(Type command);

		/// <summary>The binding is removed when it first runs.</summary>
		ICommandBinding Once();

		/// <summary>Each command starts when the one before it ends; a Fail() stops the rest.</summary>
		ICommandBinding InSequence();

		/// <summary>All commands start at once (the default).</summary>
		ICommandBinding InParallel();

		/// <summary>Released commands are kept and reused.</summary>
		ICommandBinding Pooled();
	}
}
