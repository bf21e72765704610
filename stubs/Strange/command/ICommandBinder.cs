// Replacement for StrangeIoC's command binder interface: binds triggers to commands and runs them.
using System;

namespace strange.extensions.command.api
{
	public interface ICommandBinder
	{
		ICommandBinding Bind<T>();

		ICommandBinding Bind(object key);

		ICommandBinding GetBinding<T>();

		ICommandBinding GetBinding(object key);

		void Unbind<T>();

		void Unbind(object key);

		/// <summary>Runs the commands bound to the trigger, with the data it carries.</summary>
		void ReactTo(object key, object data);

		/// <summary>Called when a command is done (Release, or the end of an Execute that did not Retain): the sequence goes on.</summary>
		void ReleaseCommand(ICommand command);

		/// <summary>Stops a command's sequence (a command), or the running sequences of a trigger (a key).</summary>
		void Stop(object key);
	}
}
