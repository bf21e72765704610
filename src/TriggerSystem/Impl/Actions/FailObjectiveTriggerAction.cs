/*
 * Trigger action that marks one of a player's objectives as failed and, when that objective is
 * primary, ends the match. It finds the objective state on the player by id, sets it to Failed and
 * dispatches the progress-updated signal with its flag set to true. For a primary objective it
 * then builds a game-over command from the opponent's id and the reason parameter. It hands that
 * command to the player command service without waiting for it.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "FailObjective", "Fail objective", "Objectives", "Fail given objective.", "Fail ({0}) objective for ({1}). If all primary objectives fail, end and loose the match." )]
	public class FailObjectiveTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IPlayerCommandService playerCommandService { get; set; }
		[Inject]
		public IVersionedKeyedGameDataProvider<MissionObjectiveVO> objectiveData { get; set; }
		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdatedSignal { get; set; }
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Objective ID" )]
		private string objectiveTriggerFileId
		{
			get{ return GetParamValue<string>( 0 ); }
		}

		[TriggerParam( 1, "Player" )]
		private PlayerStateModel player
		{
			get{ return GetParamValue<PlayerStateModel>( 1 ); }
		}
		
		[TriggerParam( 2, "Reason" )]
		private GameOverReason reason
		{
			get{ return GetParamValue<GameOverReason>( 2 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            List<ObjectiveStateModel> playerObjStates = player.objectiveStates;

            // Find returns the first state whose objectiveId matches, or null when none does;
            // later states with the same id are not touched.
            ObjectiveStateModel objectiveState = playerObjStates.Find( delegate( ObjectiveStateModel state ) { return state.objectiveId == objectiveTriggerFileId; } );

            // A missing objective is logged, and the action ends without changing any state or
            // dispatching anything.
            if( objectiveState == null )
            {
                Logger.Error( string.Format( "Could not find object with ID {0} in player with {1}.", objectiveTriggerFileId, player.id ) );
                yield break;
            }

            objectiveState.state = ObjectiveState.Failed;
            objectiveProgressUpdatedSignal.Dispatch( player, objectiveTriggerFileId, true );

            // Looks up the objective's static data by the same id to decide whether it is primary;
            // failing a secondary objective only updates state and notifies listeners.
            if( objectiveData[ objectiveState.objectiveId ].IsPrimary() )
            {
                GameOverPlayerCommand gameOverCommand = playerCommandService.CreatePlayerCommand<GameOverPlayerCommand>();
                // The opponent comes from the current match's player states, and its id, not the
                // failing player's, goes into the command along with the reason.
                var opponent = currentMatchService.currentMatch.state.playerStates.GetOpponent( player );
                gameOverCommand.Init( opponent.id, reason );
                playerCommandService.ExecuteAndStore( gameOverCommand );
            }
        }
    }
}
