/*
 * Replays a match's recorded commands under user control. The show signal takes a snapshot of the
 * current match's turn commands and resets the index to zero. Play runs the commands back to back,
 * Next Action steps through them, and Pause stops auto-play once the running command finishes.
 * PlayNextCommand hands each command to the player command service with OnPlayerCommandComplete as
 * its callback, and that callback decides whether to continue. A StartNewTurn command is inserted
 * when Play begins at index 0 and after each EndTurn that is followed by more commands.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class MatchPlaybackControlsMediator : ListenerMediator
	{
		[Inject]
		public ICurrentMatchService currentMatchService{ get; set; }

		[Inject]
		public IPlayerCommandService playerCommandService{ get; set; }

		private MatchModel currentMatch;

		/// <summary>
		/// Snapshot taken in OnShowControls. It is null until the show signal has fired.
		/// </summary>
		private List<IPlayerCommand> allActions;
		
		/// <summary>
		/// Index of the next command to run. Only the last branch of PlayNextCommand advances it,
		/// so inserted StartNewTurn commands never use up an index.
		/// </summary>
		private int currentCommandIndex;

		/// <summary>
		/// isPlaying is true during auto-play and is cleared by Pause. justStarted marks the first
		/// PlayNextCommand after Play, so that a StartNewTurn runs before command 0.
		/// </summary>
		private bool isPlaying;
		private bool justStarted;

		/// <summary>
		/// Set when a command starts and cleared in its completion callback. Pause checks it so it
		/// does not show Play while a command is still running.
		/// </summary>
		private bool isExecutingCommand;

		[Inject]
		public MatchPlaybackControlsView view { get; set; }

		[Inject]
		public ShowPlaybackControlsSignal showPlaybackControlsSignal { get; set; }

		[Inject]
		public GoToBattlesMenuSignal goToBattlesMenuSignal { get; set; }
		
		[Inject]
		public NonPlayerControllerStartedSignal nonPlayerControllerStartedSignal {get; set;}

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(showPlaybackControlsSignal, OnShowControls, ListenerMediationEvent.REGISTER, ListenerMediationEvent.UNREGISTER);

			RegisterListener(view.onPlayButtonClicked, OnPlayClicked, ListenerMediationEvent.REGISTER, ListenerMediationEvent.UNREGISTER);
			RegisterListener(view.onPauseButtonClicked, OnPauseButtonClicked, ListenerMediationEvent.REGISTER, ListenerMediationEvent.UNREGISTER);
			RegisterListener(view.onNextActionButtonClicked, OnNextTurnActionButtonClicked, ListenerMediationEvent.REGISTER, ListenerMediationEvent.UNREGISTER);
			RegisterListener(view.onNextTurnButtonClicked, OnNextTurnButtonClicked, ListenerMediationEvent.REGISTER, ListenerMediationEvent.UNREGISTER);
			RegisterListener(view.onExitButtonClicked, OnExitButtonClicked, ListenerMediationEvent.REGISTER, ListenerMediationEvent.UNREGISTER);
		}

		private void OnShowControls()
		{
			currentMatch = currentMatchService.currentMatch;
			allActions = currentMatch.turnActions.GetAllTurnCommands();
			currentCommandIndex = 0;
			
			view.SetControlsContainerVisibility(true);
			
			SetPlayButtonVisibility(true);
			SetPauseButtonVisibility(false);
			SetNextActionButtonVisibility(true);
			SetNextTurnButtonVisibility(false);
			SetExitButtonVisibility(true);

			nonPlayerControllerStartedSignal.Dispatch();
		}
		
		private void OnHideControls()
		{
			view.SetControlsContainerVisibility(false);
		}
	

		private void OnPlayClicked(InputDetectable inputDetectable)
		{
			SetPlayButtonVisibility(false);
			SetPauseButtonVisibility(true);
			SetNextActionButtonVisibility(false);
			SetNextTurnButtonVisibility(false);
			
			isPlaying = true;
			justStarted = true;
			PlayNextCommand();
		}

		private void OnNextTurnButtonClicked(InputDetectable inputDetectable)
		{		
		}
		
		/// <summary>
		/// Every control is hidden while the step runs. Because isPlaying stays false, completion
		/// shows the buttons again, except after StartNewTurn or WaitUnit, which chain into the
		/// next command. As a result, one click moves on to the next countable action.
		/// </summary>
		private void OnNextTurnActionButtonClicked(InputDetectable inputDetectable)
		{
			SetPlayButtonVisibility(false);
			SetPauseButtonVisibility(false);
			SetNextActionButtonVisibility(false);
			SetNextTurnButtonVisibility(false);
	
			PlayNextCommand();
		}

		/// <summary>
		/// Pause only clears the flag. A running command finishes first, and its callback then
		/// brings back the stepping buttons.
		/// </summary>
		private void OnPauseButtonClicked(InputDetectable inputDetectable)
		{
			isPlaying = false;
			
			SetPauseButtonVisibility(false);
			if(!isExecutingCommand){
				SetPlayButtonVisibility(true);
				SetNextActionButtonVisibility(true);
				SetNextTurnButtonVisibility(true);
			}
		}

		private void OnExitButtonClicked(InputDetectable inputDetectable)
		{
			goToBattlesMenuSignal.Dispatch();
		}
		
		private void PlayNextCommand()
		{
			// An index equal to the count means every command has run. The stepping controls are
			// hidden, leaving only Exit.
			if (allActions.Count == currentCommandIndex )
			{
				SetPlayButtonVisibility(false);
				SetPauseButtonVisibility(false);
				SetNextActionButtonVisibility(false);
				SetNextTurnButtonVisibility(false);
			}
			else if(currentCommandIndex == 0 && justStarted)
			{
				// The flag is cleared first so this branch runs once per Play. The StartNewTurn
				// does not move the index, so its completion then plays allActions[0].
				justStarted = false;
				isExecutingCommand = true;

				playerCommandService.Execute(playerCommandService.CreatePlayerCommand<StartNewTurnPlayerCommand>(),OnPlayerCommandComplete);
			}
			else
			{				
				isExecutingCommand = true;
				// Post-increment: with an index of 3, this runs allActions[3] and leaves the index
				// at 4.
				IPlayerCommand command = allActions[currentCommandIndex++];
				
				playerCommandService.Execute(command,OnPlayerCommandComplete);
			}
		}

		private void OnPlayerCommandComplete(IPlayerCommand command)
		{
			isExecutingCommand = false;	

			// After an EndTurn, a StartNewTurn runs whenever commands remain, even when paused or
			// stepping. Its completion then continues through the next branch.
			if (command is EndTurnPlayerCommand) {

				if(allActions.Count > currentCommandIndex ){
					playerCommandService.Execute(playerCommandService.CreatePlayerCommand<StartNewTurnPlayerCommand>(),OnPlayerCommandComplete);
				}else{
					SetPauseButtonVisibility(false);
				}
			}
			else if(isPlaying || command is StartNewTurnPlayerCommand || command is WaitUnitPlayerCommand ){
				// StartNewTurn and WaitUnit always chain into the next command, even when not in
				// auto-play.
				PlayNextCommand();
			}else{
				SetPlayButtonVisibility(true);
				SetPauseButtonVisibility(false);
				SetNextActionButtonVisibility(true);
				SetNextTurnButtonVisibility(true);
			}
		}

		
		/// <summary>
		/// A request to show the button is combined with the count of remaining countable actions,
		/// so Play stays hidden when only EndTurn or WaitUnit commands are left.
		/// </summary>
		private void SetPlayButtonVisibility(bool visibility)
		{
			if(visibility)
				view.SetPlayButtonVisibility (GetRemainingActionsNumber() > 0);
			else
				view.SetPlayButtonVisibility(false);
		}
		
		private void SetPauseButtonVisibility(bool visibility)
		{
			view.SetPauseButtonVisibility (visibility);
		}
		
		private void SetNextActionButtonVisibility(bool visibility)
		{
			if(visibility)
				view.SetNextActionButtonVisibility (GetRemainingActionsNumber() > 0);
			else
				view.SetNextActionButtonVisibility (false);
		}
		
		private void SetNextTurnButtonVisibility(bool visibility)
		{
			view.SetNextTurnButtonVisibility (false);
		}
		
		private void SetExitButtonVisibility(bool visibility)
		{
			view.SetExitButtonVisibility (visibility);
		}
		
		/// <summary>
		/// Counts the commands from the current index onward that are neither EndTurn nor WaitUnit.
		/// For example, a remaining list of [X, WaitUnit, EndTurn], where X is any other command,
		/// gives 1.
		/// </summary>
		private int GetRemainingActionsNumber(){
			int remainingActionNumber = 0;
			for(int i = currentCommandIndex;i <allActions.Count;i++){
				IPlayerCommand command = allActions[i];
				if(command is EndTurnPlayerCommand || command is WaitUnitPlayerCommand )
					continue;
				remainingActionNumber++;
			}
			return remainingActionNumber;
		}
	}
}
