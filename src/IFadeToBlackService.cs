using System.Collections;

namespace RalveZa
{
	/** <summary>The interface for the FadeToBlack service.</summary> */
	public interface IFadeToBlackService
	{
		/** <summary>True of the widget is visible.</summary> */
		bool isVisible { get; }
		
		/** <summary>True if the fade to black service is currently fading.</summary> */
		bool isCurrentlyFading { get; }
		
		/** <summary>Returns a customDuration >= 0 UNITY coroutine to fade the widget into visibility.</summary> */
		IEnumerator FadeInCoroutine(float customDuration = -1, float delay = 0);
		
		/** <summary>Returns a customDuration >= 0 UNITY coroutine to fade the widget out of visibility.</summary> */
		IEnumerator FadeOutCoroutine(float customDuration = -1, float delay = 0);
	}
}
