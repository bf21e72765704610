/*
 * Trigger action that navigates the UI by dispatching navigation signals, finishing in the same
 * frame.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "GoToScreen", "Go to screen", "UI", "Goes to a specific screen", "Go to ({0}) screen. Will pop to main first: ({1})"  )]
	public class GoToScreenTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public UINavigationSignal uiNavigationSignal { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "View ID" )]
		private ViewId viewId
		{
			get{ return GetParamValue<ViewId>( 0 ); }
		}

		[TriggerParam( 1, "Pop to main?" )]
		private bool popToMain
		{
			get{ return GetParamValue<bool>( 1 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            // When pop-to-main is set, the pop to the main view is dispatched first and the push
            // of the requested view second. Both dispatches happen within this one call.
            if( popToMain )
            {
                uiNavigationSignal.Dispatch( UINavigationOperationType.POPTO, ViewId.MAINVIEW, true );
            }

            uiNavigationSignal.Dispatch( UINavigationOperationType.PUSH, viewId, true );

            yield break;
        }
    }
}
