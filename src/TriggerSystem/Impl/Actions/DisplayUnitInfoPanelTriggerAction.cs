/*
 * Trigger action that dispatches the show-unit-info signal with the unit from parameter 0. It
 * completes in the same frame, so the trigger sequence moves on without waiting for whatever the
 * signal's listeners do with the panel.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
using System.Collections.Generic;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "DisplayUnitInfoPanel", "Display unit info panel", "UI", "Displays unit info panel.", "Show unit info panel with ({0}) as the unit" )]
	public class DisplayUnitInfoPanelTriggerAction : TriggerAction
	{
        #region Injects
        [Inject]
		public ShowUnitInfoSignal showUnitInfoSignal { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Unit" )]
		private UnitModel unit
		{
			get{ return GetParamValue<UnitModel>( 0 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            showUnitInfoSignal.Dispatch( unit );
            yield break;
        }
	}
}
