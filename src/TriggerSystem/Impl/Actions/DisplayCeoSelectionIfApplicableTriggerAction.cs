/*
 * Trigger action that only logs an obsolete-action error and completes in the same step. It shows
 * no CEO selection and deploys nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("DisplayCeoSelectionIfApplicable", "Deploy selected CEO on HQ", "Unit", "Displays CEO selection and deploys on HQ.", "Display CEO selection and deploy selected CEO on HQ.")]
    public class DisplayCeoSelectionIfApplicableTriggerAction : TriggerAction
    {
        public override IEnumerator Execute()
        {
            Logger.Error("Obsolete action: DisplayCeoSelectionIfApplicable");
            yield break;
        }
    }
}
