/*
 * Trigger action that raises the progress count of one of a player's objectives and notifies
 * listeners. It finds the objective state by id, and logs an error and stops if the player has
 * none with that id. Otherwise it adds the amount and dispatches the progress-updated signal.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "IncrementObjectiveProgress", "Increment objective progress", "Objectives", "Increments the progress of the given objective.", "Increment the progress of the ({0}) objective for ({1}) by ({2})." )]
	public class IncrementObjectiveProgressTriggerAction : TriggerAction
	{
		[Inject]
		public ObjectiveProgressUpdatedSignal objectiveProgressUpdatedSignal { get; set; }
		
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
		
		[TriggerParam( 2, "Amount to increment" )]
		private int incAmount
		{
			get{ return GetParamValue<int>( 2 ); }
		}

		public override IEnumerator Execute()
		{
            // Find returns the first state with a matching objectiveId, or null if none matches.
            ObjectiveStateModel objectiveState = player.objectiveStates.Find( delegate( ObjectiveStateModel state ) { return state.objectiveId == objectiveTriggerFileId; } );

            if( objectiveState == null )
            {
                Logger.Error( string.Format( "Could not find object with ID {0} in player with {1}.", objectiveTriggerFileId, player.id ) );
                yield break;
            }

            // Progress is added with no bound or completion check here; a progress of 2 plus an
            // increment of 1 gives 3.
            objectiveState.progress += incAmount;
			// The final argument is false here, whereas failing an objective passes true.
			objectiveProgressUpdatedSignal.Dispatch( player, objectiveTriggerFileId, false );
		}		
	}
}
