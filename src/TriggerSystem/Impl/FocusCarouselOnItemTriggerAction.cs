/*
 * Trigger action that, when executed, logs an error saying the unit inventory no longer scrolls
 * horizontally to focus on a unit. It finishes in the same frame without changing any UI.
 */
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
 
namespace RalveZa.TriggerSystem.Impl
{
	[TriggerAction( "FocusCarouselOnItem", "Focus carousel on item", "UI", "Focuses a carousel to a specific item.", "Focus ({1}) item in the ({0}) carousel." )]
	public class FocusCarouselOnItemTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IUITutorialService tutorialService { get; set; }
		[Inject]
		public ITriggerIDService triggerIDService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Carousel UI ID" )]
		private string carouselId
		{
			// These parameters are read through actionParameters directly rather than through the
			// GetParamValue helper used by the other actions.
			get{ return actionParameters.GetParamValue<string>( 0 ); }
		}

		[TriggerParam( 1, "UI ID" )]
		private string uiId
		{
			get{ return actionParameters.GetParamValue<string>( 1 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            Logger.Error("Unit inventory no longer scrolls horizontally to focus on a unit");

            yield break;
        }
    }
}
