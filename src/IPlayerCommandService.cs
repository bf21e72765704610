/*
 * Declares command execution for one match. Init binds a command container and a MatchModel.
 * Execute runs a command, ExecuteAndStore also hands it to storage, and UndoAndRemove reverses
 * one. A visual configuration and mode select the visual commands. Callers can wait on the current
 * command or clear the queue.
 */
using System;

namespace RalveZa {
    /**
	 * 
	 * Interface used for the player command service for organizing player actions.
	 * 
	 **/
    public interface IPlayerCommandService {
        void Init(IPlayerCommandContainer cmdContainer, MatchModel match);
        void Execute(IPlayerCommand command, PlayerCommandServiceCallback callback);
        /// <summary>
        /// The callback defaults to null here, whereas Execute and UndoAndRemove require one.
        /// </summary>
        void ExecuteAndStore(IPlayerCommand command, PlayerCommandServiceCallback callback = null);
        void SetVisualConfiguration(IPlayerCommandConfiguration configuration);
        void SetVisualMode(string visualMode);

        T CreatePlayerCommand<T>() where T : IPlayerCommand, new();
        VisualPlayerCommand GetVisualCommand(IPlayerCommand result);
        void UndoAndRemove(IPlayerCommand command, PlayerCommandServiceCallback callback);

        void CallWhenCurrentCommandCompletes(Action callback);
        void ClearCommandQueue();
    }
}
