/*
 * Runs an AI turn as a chain of callbacks. It fetches the current match, then repeatedly asks the
 * blackboard for the next action and executes that action's player commands. After each action it
 * clears Action scope so the next lookup is computed again. The loop ends when an end-turn command
 * runs or the editor has control, and the request then completes under Turn scope. A game with a
 * winner, a null action or more than 100 lookups each force an end-turn command.
 */
using UnityEngine;
using strange.extensions.injector.api;

using System.Collections.Generic;

using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Impl {
	[SparkModule]
	public class SparkActionExecutorBlackboardExpert : SparkBlackboardExpert<FinalCommands> {

		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }

		MatchModel currentMatch;
		List<IPlayerCommand> commands;
		int count;

		/// <summary>
		/// The counter and list are reset for every request, so the 100-lookup cap applies per
		/// turn.
		/// </summary>
		protected override void PerformRequest(SparkBlackboardRequest<FinalCommands> request) {
			commands = new List<IPlayerCommand>();
			count = 0;
			blackboard.RetrieveData(SparkBlackboardKeys.CurrentMatch, OnRetrievedCurrentMatch);
		}

		void OnRetrievedCurrentMatch(MatchModel matchModel) {
			currentMatch = matchModel;

			GetNextActionCollection();
		}

		void GetNextActionCollection() {
			// A null winnerId means the match has no winner yet, so the AI keeps choosing actions.
			if (currentMatch.winnerId == null) {
				blackboard.RetrieveData(SparkBlackboardKeys.ActionToExecute, OnActionsToExecuteRetrieved);
			}
			else {
				Logger.Log("Game over detected. Exiting AI.", GameLoggerLevel.SPARK);
				var endTurnPlayerCommand = playerCommandService.CreatePlayerCommand<EndTurnPlayerCommand>();
				playerCommandService.ExecuteAndStore(endTurnPlayerCommand, OnCommandExecuted);
			}
		}

		void OnActionsToExecuteRetrieved(IWeightedAction actionToExecute) {
			count++;
			// The 101st lookup in one turn, or an empty choice, ends the turn instead of running
			// an action.
			if (count > 100 || actionToExecute == null) {
				if (count > 100) {
					Logger.Error("Taking too much time!");
				}
				var endTurnPlayerCommand = playerCommandService.CreatePlayerCommand<EndTurnPlayerCommand>();
				playerCommandService.ExecuteAndStore(endTurnPlayerCommand, OnCommandExecuted);
			} else {
				var playerCommands = actionToExecute.GetAssociatedPlayerCommand();
				for (var i = 0; i < playerCommands.Count; ++i) {
					var command = playerCommands[i];
					PlayerCommandServiceCallback commandComplete = null;
					// Only the last command of an action gets the callback, so the loop moves on
					// once per action, not once per command.
					if (i == playerCommands.Count - 1) {
						commandComplete = OnCommandExecuted;
					}
					playerCommandService.ExecuteAndStore(command, commandComplete);
				}

				// Clearing Action scope also drops every pending blackboard request and tells the
				// experts to clear, so the next lookup starts from nothing.
				blackboard.Clear(SparkBlackboardStorageScope.Action);
			}
		}

		void OnCommandExecuted(IPlayerCommand command) {
			// req is the pending request held by the base class, and its parameters are cast to
			// the think options.
			var thinkOptions = (SparkAgentThinkOptions)req.parameters;

			if (command is EndTurnPlayerCommand || thinkOptions.editorHasControl) {
				var finalCommands = new FinalCommands();
				finalCommands.commands = commands;
				Complete(finalCommands, SparkBlackboardStorageScope.Turn);
			}
			else {
				this.GetNextActionCollection();
			}
		}
    }
}
