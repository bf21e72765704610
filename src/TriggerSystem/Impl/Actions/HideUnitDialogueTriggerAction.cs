/*
 * Trigger action that calls the unit dialogue service to hide the message it is currently showing,
 * then finishes in the same frame.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "HideCurrentUnitDialogue", "Hide current unit dialogue", "UI", "Hides the currently displaying unit dialogue.", "Hide the current unit dialogue." )]
	public class HideUnitDialogueTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IUnitDialogueService unitDialogueService { get; set; }
        #endregion //Injects

        public override IEnumerator Execute()
        {
            // Nothing here waits for the dialogue to close, so the next action starts at once.
            unitDialogueService.HideCurrentMessage();
            yield break;
        }
    }
}
