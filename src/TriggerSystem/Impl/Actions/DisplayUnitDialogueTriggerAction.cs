/*
 * Trigger action that shows a dialogue message for a unit through the unit dialogue service. It
 * reads the title, text, duration, wait flag and speaking unit from its five parameters by index.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "DisplayUnitDialogue", "Display unit dialogue", "UI", "Displays unit dialogue.", "Show ({1}) with title ({0}) for ({2}) seconds with ({4}) speaking. Should wait for user tap or time set: ({3})" )]
	public class DisplayUnitDialogueTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IUnitDialogueService unitDialogueService { get; set; }
		[Inject]
		public ITriggerIDService triggerIdService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Title" )]
		private string title
		{
			get{ return GetParamValue<string>( 0 ); }
		}

		[TriggerParam( 1, "Text" )]
		private string text
		{
			get{ return GetParamValue<string>( 1 ); }
		}

		[TriggerParam( 2, "Seconds" )]
		private float secs
		{
			get{ return GetParamValue<float>( 2 ); }
		}

		[TriggerParam( 3, "Wait?" )]
		private bool wait
		{
			get{ return GetParamValue<bool>( 3 ); }
		}

		[TriggerParam( 4, "Unit" )]
		private UnitModel unit
		{
			get{ return GetParamValue<UnitModel>( 4 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
		{
			// The message is placed at Vector2.zero. The action finishes only when the service's
			// ShowMessage coroutine does, so how long it blocks depends on how that service
			// handles the seconds and wait arguments.
			yield return StartCoroutine(
				unitDialogueService.ShowMessage(
					title,
					text,
					Vector2.zero,
					secs,
					wait,
					unit
				)
			);
		}
	}
}
