/*
 * Holds a command sequence at the start of a turn until the start-player-controller signal fires.
 * Depending on the turn parameters, it first waits for a confirmation answer or for the loading
 * screen to hide after the match scene reports fully loaded. Otherwise it waits for nothing. It
 * then announces the player-turn state.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class WaitForStartNewTurnSignal : Command
	{
		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public HideLoadingScreenSignal hideLoadingScreenSignal { get; set; }

		[Inject]
		public StartPlayerControllerSignal startPlayerControllerSignal{ get; set; }

		[Inject]
		public BattleFlowPlayerTurnStateEnteredSignal playterTurnStateEnteredSignal { get; set; }

		[Inject]
		public MatchSceneFullyLoadedSignal matchSceneFullyLoadedSignal { get; set; }

		[Inject]
		public StartNewTurnSignalParams newTurnParams { get; set; }

		public WaitForStartNewTurnSignal()
		{
		}

		public override void Execute()
		{
			// Retained before any wait begins, so a release triggered during the dispatches below
			// cannot happen first.
			Retain();

			if (newTurnParams.showConfirmDialog)
			{
				messageService.ShowConfirmMessage("Is the next player ready?", WaitForTrigger);
			}
			else if (newTurnParams.matchJustLoaded)
			{
				WaitForLoadingScreen();
			}
			else
			{
				WaitForTrigger();
			}
		}

		private void WaitForLoadingScreen()
		{
			hideLoadingScreenSignal.AddOnce(WaitForTrigger);
			matchSceneFullyLoadedSignal.Dispatch();
		}

		private void WaitForTrigger()
		{
			// The one-shot listener is attached before dispatching, so a chain that fires the
			// start signal within this same dispatch is still caught.
			startPlayerControllerSignal.AddOnce(OnStartPlayerController);
			playterTurnStateEnteredSignal.Dispatch();
		}

		private void OnStartPlayerController()
		{
			Release();
		}
	}
}
