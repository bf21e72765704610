/*
 * Chooses what drives the current turn of the current match. Replay mode is checked first and
 * plays back the turn's recorded commands. Otherwise a user turn enables touch input and the
 * entity selection controller, and an AI turn starts the CPU turn. The pause button is shown only
 * for user turns, and a match that fits no case only logs an error.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class StartPlayerTurnCommand : Command
	{
		[Inject]
		public BattleFlowBlackboard paramBattleflowBlackboard { get; set; }

		[Inject]
		public StartPlaybackSignal startPlaybackSignal { get; set; }

		[Inject]
		public StartCpuTurnSignal startCpuTurnSignal { get; set; }

		[Inject]
		public EnableEntitySelectionControllerSignal enableControllerSignal { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public SetPauseButtonVisibilitySignal setPauseButtonVisibilitySignal { get; set; }

		public StartPlayerTurnCommand()
		{
		}

		public override void Execute()
		{
			MatchModel match = currentMatchService.currentMatch;

			// Replay mode takes precedence over every other case, even when the current player is
			// the user.
			if (IsPlayback(match))
			{
				setPauseButtonVisibilitySignal.Dispatch(false);
				List<IPlayerCommand> turnCommands = currentMatchService.currentMatch.turnActions.GetTurnCommands(match.state.currentTurn);
				startPlaybackSignal.Dispatch(turnCommands);
			}
			else if (IsUserTurn(match))
			{
				setPauseButtonVisibilitySignal.Dispatch(true);
				EasyTouch.instance.enable = true;
				enableControllerSignal.Dispatch(match.state.currentPlayerState);
			}
			else if (IsAITurn(match))
			{
				setPauseButtonVisibilitySignal.Dispatch(false);
				startCpuTurnSignal.Dispatch(currentMatchService.currentMatch, currentMatchService.currentMatch.state.currentPlayerState);
			}
			else
			{
				Logger.Error(string.Format("Could not figure out which controller to enable! Match Type: {0}, Current player: {1}, User: {2}", match.type.id, match.state.currentPlayerState.id, userModel.id));
				return;
			}
		}

		private bool IsPlayback(MatchModel match)
		{
			return paramBattleflowBlackboard.isReplayMode;
		}

		private bool IsUserTurn(MatchModel match)
		{
			// PNP matches count as user turns whatever the current player, so they never reach the
			// AI check.
			return (match.type == MatchType.PNP || match.state.currentPlayerState.id == userModel.id);
		}
		
		private bool IsAITurn(MatchModel match)
		{
			// Only PVE and CPU matches hand a non-user player to the CPU. Any other match type
			// with a non-user current player falls through to the error.
			return (match.type == MatchType.PVE || match.type == MatchType.CPU) && match.state.currentPlayerState.id != userModel.id;
		}
	}
}
