/*
 * Trigger action that fades the screen in or out through the fade-to-black service, using the
 * duration and delay in seconds from parameters 1 and 2.
 */
using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;
 
namespace RalveZa.TriggerSystem.Impl.Actions
{
	[TriggerAction( "FadeScreen", "Fade screen", "UI", "Fades the screen.", "Fade ({0}) the screen in ({1}) secs after ({2}) secs delay.." )]
	public class FadeScreenTriggerAction : TriggerAction
	{
		#region Injects
		[Inject]
		public IFadeToBlackService fadeToBlackService { get; set; }
        #endregion //Injects

        #region Params
        [TriggerParam( 0, "Fade in? (true: in, false: out)" )]
		private bool fadeIn
		{
			get{ return GetParamValue<bool>( 0 ); }
		}

		[TriggerParam( 1, "Duration" )]
		private float duration
		{
			get{ return GetParamValue<float>( 1 ); }
		}

		[TriggerParam( 2, "Delay" )]
		private float delay
		{
			get{ return GetParamValue<float>( 2 ); }
		}
        #endregion //Params

        public override IEnumerator Execute()
        {
            // True picks FadeInCoroutine and false picks FadeOutCoroutine; both get the same
            // duration and delay. Yielding on the started coroutine keeps the trigger sequence
            // from moving on until the fade coroutine finishes.
            if( fadeIn )
                yield return StartCoroutine( fadeToBlackService.FadeInCoroutine( duration, delay ) );
            else
                yield return StartCoroutine( fadeToBlackService.FadeOutCoroutine( duration, delay ) );
        }
	}
}
