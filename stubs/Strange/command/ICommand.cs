// Replacement for StrangeIoC's command interface: what the command binder needs from a command (the game's MonoBehaviourCommand implements it too).
using System;
using strange.extensions.pool.api;

namespace strange.extensions.command.api
{
	public interface ICommand : IPoolable
	{
		void Execute();

		/// <summary>Stops the sequence the command runs in (Release is not called).</summary>
		void Fail();

		void Cancel();

		bool cancelled { get; set; }

		/// <summary>Whether Restore has cleared the command for reuse from its pool.</summary>
		bool IsClean { get; set; }

		/// <summary>What the trigger dispatched: the signal's values as an object[].</summary>
		object data { get; set; }

		/// <summary>The command's place in its binding's list of commands.</summary>
		int sequenceId { get; set; }
	}
}
