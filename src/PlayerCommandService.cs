/*
 * Runs player commands against the match model at once and plays their visuals later, one
 * execution at a time, on a coroutine. Execute and Undo build a CommandExecution, which runs the
 * command and its sub-commands recursively into a flat queue of command/result pairs, then enqueue
 * it. UpdateCommands dequeues each execution, takes the scene lock and plays every pair's visual
 * from the configuration. It then releases the lock and fires the caller's callback. Init starts
 * that loop and sets the match, and playback waits until SetVisualConfiguration has been called,
 * logging an error every frame meanwhile.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using System.Collections;
using System.Collections.Generic;
using System;

namespace RalveZa
{
	/// <summary>
	/// Receives the finished command, or null when no command was given.
	/// </summary>
	public delegate void PlayerCommandServiceCallback (IPlayerCommand command);

	public class PlayerCommandService : View, IPlayerCommandService
	{
		public Transform playerCommandsContainer;

		[Inject(GameSceneInjection.MATCH_INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder {get; set;}
		[Inject]
		public ExecuteCommandBeginSignal executeBeginSignal { get; set; } 
		[Inject]
		public ExecuteCommandEndSignal executeEndSignal { get; set; } 
		[Inject]
		public IInputService inputService { get; set; } 
		[Inject]
		public IMatchSceneLock matchSceneLock { get; set; } 

		private IPlayerCommandConfiguration visualConfiguration;
		/// <summary>
		/// Passed to every visual Play; undo playback does not use it.
		/// </summary>
		private string currentVisualMode;

		/// <summary>
		/// Model changes are already done for every entry here; only their visuals and callbacks
		/// are pending.
		/// </summary>
		private Queue<CommandExecution> commandQueue;
		private IPlayerCommandContainer commandContainer;
		private MatchModel currentMatch;

		/// <summary>
		/// Executions whose visual coroutine is running; when it empties, noCommandsExecutingSignal
		/// fires.
		/// </summary>
		private List<CommandExecution> currentlyExecutingCommands;
		private Signal noCommandsExecutingSignal;

		public PlayerCommandService () : base()
		{
			commandQueue = new Queue<CommandExecution> ();
			currentlyExecutingCommands = new List<CommandExecution> ();
			noCommandsExecutingSignal = new Signal ();
		}

		/// <summary>
		/// Setup receives the container object before any visual can be looked up.
		/// </summary>
		public void SetVisualConfiguration (IPlayerCommandConfiguration configuration)
		{
			visualConfiguration = configuration;
			visualConfiguration.Setup (playerCommandsContainer.gameObject);
		}

		public void SetVisualMode (string visualMode) {
			currentVisualMode = visualMode;
		}

		/// <summary>
		/// Starts the playback loop, which runs for as long as this component does.
		/// </summary>
		public void Init (IPlayerCommandContainer cmdContainer, MatchModel match) {
			commandContainer = cmdContainer;
			currentMatch = match;
			StartCoroutine (UpdateCommands ());
		}

		/// <summary>
		/// The model changes synchronously here, but the callback waits until the visual has
		/// played. A null command calls back at once with null.
		/// </summary>
		public void Execute(
			IPlayerCommand command,
			PlayerCommandServiceCallback callback
		){
			if (command == null) {
				Logger.Error ("No command was given to execute!");
				if (callback != null) {
					callback (null);
				}
			} else {
				CommandExecution commandExecution = new CommandExecution (command, callback, false);
					
				Logger.Log ("Executing command '" + command.GetType ().Name + "'", GameLoggerLevel.PLAYER_COMMAND);
				// The command is run before it is enqueued, so its results exist when the loop
				// reads them.
				commandExecution.Execute (currentMatch);
				commandQueue.Enqueue (commandExecution);
			}
		}

		//Undo the top level command only!
		public void Undo (IPlayerCommand command, PlayerCommandServiceCallback callback) {
			if (command == null) {
				Logger.Error ("No command was given to undo!");
				if (callback != null) {
					callback (null);
				}
			} else {
				CommandExecution commandExecution = new CommandExecution (command, callback, true);
						
				Logger.Log ("Undoing command '" + command.GetType ().Name + "'", GameLoggerLevel.PLAYER_COMMAND);
				commandExecution.Undo (currentMatch);
				commandQueue.Enqueue (commandExecution);
			}
		}

		/// <summary>
		/// AddOnce drops the callback after its first dispatch. If no visual is playing, it fires
		/// immediately, even when executions are still queued but not started.
		/// </summary>
		public void CallWhenCurrentCommandCompletes (Action callback)
		{
			noCommandsExecutingSignal.AddOnce (callback);
			CheckCallbacks ();
		}

		/// <summary>
		/// Drops pending visuals and their callbacks; the model changes they made stay.
		/// </summary>
		public void ClearCommandQueue()
		{
			this.commandQueue.Clear();
		}
			
		/// <summary>
		/// The undo runs before the command leaves the container.
		/// </summary>
		public void UndoAndRemove (IPlayerCommand command, PlayerCommandServiceCallback callback) {
			Undo (command, callback);
			commandContainer.RemoveCommand (command);
		}

		/// <summary>
		/// The command is stored before it is executed.
		/// </summary>
		public void ExecuteAndStore (
			IPlayerCommand command, 
			PlayerCommandServiceCallback callback = null
		){
			commandContainer.AddCommand (command);
			Execute (command, callback);
		}

		/// <summary>
		/// The new instance is injected through the match binder, so its [Inject] properties are
		/// filled before use.
		/// </summary>
		public T CreatePlayerCommand <T> () where T : IPlayerCommand, new() {
			IInjector injector = injectionBinder.injector;
			return (T)injector.Inject (new T ());
		}

		IEnumerator UpdateCommands () {
			while (true) {
				while (commandQueue.Count == 0){
					yield return null;
				}
				if (commandQueue.Count > 0){
					if (visualConfiguration != null) {
						CommandExecution nextCommand = commandQueue.Dequeue ();
						bool visualCanRunInParallel = false;
						foreach (CommandTuple commandTuple in nextCommand) {
							visualCanRunInParallel &= commandTuple.result.visualsCanRunInParallel;
						}
						// If the lock cannot be taken, every other pending execution is dropped,
						// while the one just dequeued still plays.
						if (!matchSceneLock.AddLockId ("COMMAND_SERVICE")) {
							commandQueue.Clear();
						}
						if (visualCanRunInParallel) {
							if (nextCommand.isUndo) {
								StartCoroutine(PlayVisualUndoCommand(nextCommand));
							}
							else {
								StartCoroutine(PlayVisualCommand(nextCommand));
							}
						}
						else {
							if (nextCommand.isUndo) {
								yield return StartCoroutine(PlayVisualUndoCommand(nextCommand));
							}
							else {
								yield return StartCoroutine(PlayVisualCommand(nextCommand));
							}
						}
						// The lock is released and the callback fired once the awaited playback is
						// over.
						matchSceneLock.CleanLock("COMMAND_SERVICE");
						nextCommand.Complete ();
					} else {
						Logger.Error ("There is no configuration set!");
						yield return null;
					}
				}
			}
		}

		IEnumerator PlayVisualUndoCommand(CommandExecution command){
			OnCommandStarted (command);

			foreach (CommandTuple commandTuple in command) {
				VisualPlayerCommand visual = GetVisualCommand (commandTuple.command);
				if (visual != null) {
					Logger.Log("Playing Undo '" + visual.GetType().Name + "'", GameLoggerLevel.PLAYER_COMMAND);

					// Input is disabled only for results that ask for it, and the earlier state is
					// restored rather than forced on.
					bool disableInput = commandTuple.result.visualsDisableInput;
					bool prevMatchInputState = inputService.GetInputState ("MATCH_INPUT_GROUP");
					if (disableInput) {
						inputService.SetInputState (false, "MATCH_INPUT_GROUP");
					}

					// Each visual waits for the previous one, so playback follows the execution's
					// queue order.
					yield return StartCoroutine (visual.Undo(commandTuple.result));

					if (disableInput){
						inputService.SetInputState (prevMatchInputState, "MATCH_INPUT_GROUP");
					}
				} else {
					// A missing visual only logs a warning naming the parent command, and the
					// remaining pairs still play.
					Logger.Warn ("Could not find visual command for '" + command.parentCommand.GetType().Name + "' in configuration.");
				}
			}

			OnCommandEnded (command);
		}

		void OnCommandStarted (CommandExecution command) {
			currentlyExecutingCommands.Add (command);
			executeBeginSignal.Dispatch (command.parentCommand);
		}

		/// <summary>
		/// Removal comes before CheckCallbacks, so waiting callbacks fire once this was the last
		/// running execution.
		/// </summary>
		void OnCommandEnded (CommandExecution command) {
			currentlyExecutingCommands.Remove (command);
			CheckCallbacks ();
			executeEndSignal.Dispatch (command.parentCommand);
		}

		void CheckCallbacks () {
			if (currentlyExecutingCommands.Count == 0){
				noCommandsExecutingSignal.Dispatch ();
			}
		}

		IEnumerator PlayVisualCommand(CommandExecution command){
			OnCommandStarted (command);

			foreach (CommandTuple commandTuple in command) {
				VisualPlayerCommand visual = GetVisualCommand (commandTuple.command);
				if (visual != null) {
					Logger.Log("Playing '" + visual.GetType().Name + "'", GameLoggerLevel.PLAYER_COMMAND);

					bool disableInput = commandTuple.result.visualsDisableInput;
					bool prevMatchInputState = inputService.GetInputState ("MATCH_INPUT_GROUP");
					if (disableInput) {
						inputService.SetInputState (false, "MATCH_INPUT_GROUP");
					}
					
					yield return StartCoroutine (visual.Play(commandTuple.result, currentVisualMode));

					if (disableInput){
						inputService.SetInputState (prevMatchInputState, "MATCH_INPUT_GROUP");
					}

				} else {
					Logger.Warn ("Could not find visual command for '" + command.parentCommand.GetType().Name + "' in configuration.");
				}
			}

			OnCommandEnded (command);
		}

		public VisualPlayerCommand GetVisualCommand (IPlayerCommand command){
			if (visualConfiguration == null){
				return null;
			}
			return visualConfiguration.GetVisualCommand (command);
		}
	}

	/// <summary>
	/// Holds one top-level command, its callback and its flattened command/result pairs; isUndo
	/// chooses which playback is used.
	/// </summary>
	class CommandExecution : IEnumerable<CommandTuple> {

		public IPlayerCommand parentCommand { get; private set; }
		private Queue<CommandTuple> subCommands;
		private PlayerCommandServiceCallback callback;
		public bool isUndo;

		public CommandExecution (IPlayerCommand cmd, PlayerCommandServiceCallback clbk, bool isUndo)
		{
			parentCommand = cmd;
			callback = clbk;
			subCommands = new Queue<CommandTuple> ();
			this.isUndo = isUndo;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public void Execute(MatchModel match){
			RecursivelyExecute (parentCommand, subCommands, match);
		}

		/// <summary>
		/// Depth-first, with each parent's result enqueued before its sub-commands. A with
		/// sub-commands B (which has C) and D gives A, B, C, D.
		/// </summary>
		void RecursivelyExecute (IPlayerCommand command, Queue<CommandTuple> resultQueue, MatchModel match) {
			IPlayerCommandResult result = command.Execute (match);
			resultQueue.Enqueue (new CommandTuple (command, result));

			if (result.subCommands != null){
				foreach (IPlayerCommand sub in result.subCommands){
					RecursivelyExecute (sub, resultQueue, match);
				}
			}
		}

		public void Undo(MatchModel match){
			RecursivelyUndo (parentCommand, subCommands, match);
		}

		/// <summary>
		/// Same order as execution: a parent is undone before its sub-commands.
		/// </summary>
		void RecursivelyUndo (IPlayerCommand command, Queue<CommandTuple> resultQueue, MatchModel match) {
			IPlayerCommandResult result = command.Undo (match);
			resultQueue.Enqueue (new CommandTuple (command, result));

			if (result.subCommands != null){
				foreach (IPlayerCommand sub in result.subCommands){
					RecursivelyUndo (sub, resultQueue, match);
				}
			}
		}

		/// <summary>
		/// The callback receives only the top-level command.
		/// </summary>
		public void Complete () {
			if (callback != null) {
				callback (parentCommand);
			}
		}

		/// <summary>
		/// Enumerating the queue does not dequeue it, so the pairs can be walked more than once.
		/// </summary>
		public IEnumerator<CommandTuple> GetEnumerator () {
			return subCommands.GetEnumerator();
		}
	}

	class CommandTuple {
		public IPlayerCommand command;
		public IPlayerCommandResult result;

		public CommandTuple(IPlayerCommand command, IPlayerCommandResult result){
			this.command = command;
			this.result = result;
		}
	}
}
