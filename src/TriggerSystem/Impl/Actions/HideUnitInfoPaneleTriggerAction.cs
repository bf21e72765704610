/*
 * Trigger action that dispatches the signal to hide the unit info panel and then finishes in the
 * same frame.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Fire-and-forget and takes no params.
	/// </summary>
	[TriggerAction( "HideUnitInfoPanel", "Hide unit info panel", "UI", "Hides unit info panel.", "Hide unit info panel" )]
	public class HideUnitInfoPaneleTriggerAction : TriggerAction
	{
        #region Injects
        [Inject]
		public HideUnitInfoSignal hideUnitInfoSignal { get; set; }
        #endregion //Injects

        public override IEnumerator Execute()
        {
            // Unlike the show action, which sends a unit, this dispatch carries no payload.
            hideUnitInfoSignal.Dispatch();
            yield break;
        }
	}
}
