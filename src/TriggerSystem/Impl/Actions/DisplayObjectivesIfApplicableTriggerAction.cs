/*
 * Shows the match-start objective panel to the local player on the first turn, and holds the
 * trigger sequence until the panel is dismissed. Execute returns at once unless the player whose
 * turn it is equals the local player, and it skips turns whose player id is "cpu" or "pve".
 * Otherwise it hides the pause button and dispatches the show signal. It then waits for a screen
 * tap or a three-second timeout through the tap screen service, dispatches the hide signal, pauses
 * half a second and shows the pause button again.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "DisplayObjectivesIfApplicable", "Display Objectives", "UI", "Displays objectives if applicable.", "Displays the objective ({0}) if applicable." )]
	public class DisplayObjectivesIfApplicableTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IInputService inputService { get; set; }
		[Inject]
		public IUnitDialogueService unitDialogueService { get; set; }
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }
		[Inject]
		public IMatchPlayers matchPlayers { get; set; }
		[Inject]
		public ShowObjectiveAtMatchStartSignal showObjectiveAtMatchStartSignal { get; set; }
		[Inject]
		public HideObjectiveAtMatchStartSignal hideObjectiveAtMatchStartSignal { get; set; }
		[Inject]
		public SetPauseButtonVisibilitySignal setPauseButtonVisibilitySignal { get; set; }
		[Inject]
		public ITapScreenService tapScreenService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Text" )]
		private string text
		{
			get{ return GetParamValue<string>( 0 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            MatchModel currentMatch = currentMatchService.currentMatch;

            PlayerStateModel psm = currentMatch.state.currentPlayerState;

            // Compares the local player with the current turn's player state, so nothing is shown
            // on an opponent's turn.
            bool currentPlayerIsViewing = matchPlayers.localPlayer == psm;

            //Move on if it is not the current player
            if( !currentPlayerIsViewing )
                yield break;

            // Turn 0 and turn 1 both pass this check; from turn 2 on, the coroutine ends without
            // doing anything.
            if( currentMatch.state.currentTurn <= 1 ) //turn1
            {
                if( currentMatch.state.currentPlayerState.id == "cpu" || currentMatch.state.currentPlayerState.id == "pve" )
                {
                    //DO not displat if it is pve
                    yield break;
                }

                // The pause button stays hidden while the panel is up and comes back only after
                // the closing delay below.
                setPauseButtonVisibilitySignal.Dispatch( false );
                showObjectiveAtMatchStartSignal.Dispatch();

                // Yielding on the nested coroutine blocks this action, and so the trigger
                // sequence, until a tap or the three-second timeout.
                yield return StartCoroutine( tapScreenService.WaitForScreenToBeTappedWithTimeout( 3f ) );

                hideObjectiveAtMatchStartSignal.Dispatch( false );
                yield return new WaitForSeconds( 0.5f ); //Account for sound of closing panel.
                setPauseButtonVisibilitySignal.Dispatch( true );
            }
        }
    }
}
