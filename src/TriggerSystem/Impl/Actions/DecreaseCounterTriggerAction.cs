/*
 * Trigger action that subtracts one from a named integer counter in the data bank and writes the
 * result back.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("DecreaseCounter", "Decrease counter", "Numbers", "Decreases a counter.", "Decrease ({0}) counter.")]
    public class DecreaseCounterTriggerAction : TriggerAction
    {
        [TriggerParam(0, "Counter Name")]
        private string counterId
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        public override IEnumerator Execute()
        {
            int currentVal = 0;
            // If the read throws for any reason, the value stays 0, so that case stores -1.
            try
            {
                currentVal = dataBank.GetValue<int>(counterId);
            }
            catch (System.Exception)
            {
            }

            currentVal -= 1;

            dataBank.SetValue(counterId, currentVal, true);
            yield break;
        }
    }
}
