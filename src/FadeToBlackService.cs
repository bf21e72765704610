/*
 * Fades a full-screen UI panel's alpha towards 1 (fade in) or 0 (fade out), shaping the change
 * with an animation curve. Both public coroutines stop any fade still running, so the latest call
 * wins, and then wait for the new animation to finish. SetAlpha keeps the panel's active state and
 * isVisible in step with the alpha.
 */
namespace RalveZa
{
    using UnityEngine;
    using System.Collections;

    public class FadeToBlackService :
        MonoBehaviour, IFadeToBlackService
    {
        public AnimationCurve fadeCurve; 
        public UIPanel fadePanel; 
        
        [Range(0,3)]
        public float defaultDuration = 1;
        
        public bool isVisible { get; private set; }
        public bool isCurrentlyFading { get; private set; }
        
        private Coroutine currentFadeCoroutine;

        void Awake()
        {
            // The panel starts transparent and inactive.
            SetAlpha(0);
        }

        public IEnumerator FadeInCoroutine(float customDuration = -1, float delay = 0)
        {
            if (currentFadeCoroutine != null) { StopCoroutine(currentFadeCoroutine); }
            // A negative duration selects the default, e.g. -1 gives defaultDuration (1 s), while
            // 0 sets the alpha at once.
            float duration = customDuration < 0 ? defaultDuration : customDuration;
            currentFadeCoroutine = StartCoroutine(DoFadeAnimation(1,duration,delay));
            yield return currentFadeCoroutine;
        }

        public IEnumerator FadeOutCoroutine(float customDuration = -1, float delay = 0)
        {
            if (currentFadeCoroutine != null) { StopCoroutine(currentFadeCoroutine); }
            float duration = customDuration < 0 ? defaultDuration : customDuration;
            currentFadeCoroutine = StartCoroutine(DoFadeAnimation(0,duration,delay));
            yield return currentFadeCoroutine;
        }

        private IEnumerator DoFadeAnimation(float targetAlpha, float duration, float delay)
        {
            isCurrentlyFading = true;
            // isCurrentlyFading is already true during the delay, before the alpha changes.
            yield return new WaitForSeconds(delay);
            // A zero duration skips the loop, which also avoids dividing by zero in timeElapsed /
            // duration.
            if (duration == 0)
            {
                SetAlpha(targetAlpha);
                isCurrentlyFading = false;
                yield break;
            }
            // Starting from the current alpha lets an interrupted fade carry on from where it
            // stopped instead of jumping.
            float startAlpha = fadePanel.alpha;

            float timeElapsed = 0;
            while (timeElapsed < duration)
            {
                // E.g. with duration 2 and 0.5 s elapsed, the curve is evaluated at 0.25 and its
                // value blends from start to target.
                float lerpValue = fadeCurve.Evaluate(Mathf.Clamp01(timeElapsed / duration)); 
                SetAlpha(Mathf.Lerp(startAlpha, targetAlpha, lerpValue));
                yield return null;
                timeElapsed += Time.deltaTime;
            }
            // The loop can end on a frame where the curve input is below 1, so the exact target is
            // set afterwards.
            SetAlpha(targetAlpha);
            isCurrentlyFading = false;
        }

        private void SetAlpha(float a)
        {
            fadePanel.alpha = a;
            // The panel is deactivated only when the alpha is exactly 0 or below.
            fadePanel.gameObject.SetActive(a > 0);
            isVisible = a > 0;
        }
    }
}
