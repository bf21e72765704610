/*
 * Trigger action that removes a unit from its owner and plays its destroyed animation, optionally
 * waiting for it to finish.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "KillUnit", "Kill unit and play death animation", "Unit", "Kills a unit and plays death animatin.", "Kill unit ({0}) and play its death animation (Wait for animation: ({1}))." )]
	public class KillUnitTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IGameObjectService<UnitModel> unitGameObjectService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Unit" )]
		private UnitModel unitToKill
		{
			get{ return GetParamValue<UnitModel>( 0 ); }
		}

		[TriggerParam( 1, "Wait for animation" )]
		private bool waitForAnimation
		{
			get{ return GetParamValue<bool>( 1 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
		{
			// The owner destroys the unit in the model first; the scene object is then still
			// looked up by that same unit model.
			unitToKill.owner.DestroyUnit( unitToKill );

            GameObject unitGo = unitGameObjectService.GetGameObject( unitToKill );
            UnitView unitView = unitGo.GetComponent<UnitView>();

            // With waiting on, the sequence resumes only after the animation coroutine ends.
            // Otherwise the animation is started on this action's runner, and the action finishes
            // in the same frame while it plays.
            if( waitForAnimation )
            {
                yield return StartCoroutine( unitView.PlayDestroyedAnimCoroutine() );
            }
            else
            {
                StartCoroutine( unitView.PlayDestroyedAnimCoroutine() );
            }
        }		
	}
}
