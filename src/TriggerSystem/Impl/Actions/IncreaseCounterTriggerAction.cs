/*
 * Trigger action that adds one to an integer counter stored in the trigger data bank under the
 * name given in parameter 0.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "IncreaseCounter", "Increase counter", "Numbers", "Increases a counter.", "Increase ({0}) counter." )]
	public class IncreaseCounterTriggerAction : TriggerAction
	{
        #region Params
        [TriggerParam( 0, "Counter Name" )]
		private string counterId
		{
			get{ return GetParamValue<string>( 0 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            int currentVal = 0;

            // Any exception from the read is swallowed and the count starts from 0. A counter that
            // was never set therefore becomes 1 after the first run, and a stored 4 becomes 5.
            try
            {
                currentVal = dataBank.GetValue<int>(counterId);
            }
            catch (System.Exception)
            {
            }

            currentVal++;
            dataBank.SetValue( counterId, currentVal );
            
            yield break;
        }
    }
}
