/*
 * Shows and hides the pause menu contents by fading their alpha, with isOpen tracking the state.
 * Toggle chooses between activate and dismiss from isOpen. Activating hides the graphics settings
 * object, enables the contents and fades them in over 0.3 seconds. Dismissing fades them out and
 * deactivates them once the fade finishes. isOpen changes as soon as either action starts, not
 * when the fade ends.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.command.impl;

namespace RalveZa
{
    public class PauseMenuView : View
    {
        public InputDetectable pauseInputDetectable;
        public InputDetectable resumeInputDetectable;
        public InputDetectable surrenderInputDetectable;
        public InputDetectable hqInputDetectable;
        public InputDetectable beautyShotsInputDetectable;
        public InputDetectable graphicsSettingsInputDetectable;
        public InputDetectable turnRestartInputDetectable;

        public UISprite contents;
        public InputDetectable darkPlaneInputDetectable;
        public UIWidget background;

        private Vector3 offPosition;
        private Vector3 onPosition;

        public  bool isOpen;
        private GoTween onOffanim;

        public GameObject matchGraphicsSettingsGo;

        /// <summary>
        /// Hook in some stuff
        /// </summary>
        protected override void Start()
        {
            base.Start();
            // Starts closed regardless of any serialized value.
            isOpen = false;
        }

        /// <summary>
        /// Toggle the display of the pause menu
        /// </summary>
        public void Toggle()
        {
            if(isOpen)
            {
                DismissPauseMenu();
            }
            else
            {
                ActivatePauseMenu();
            }
        }

        /// <summary>
        /// Show the contents of the pause menu
        /// </summary>
        public void ActivatePauseMenu()
        {
            matchGraphicsSettingsGo.SetActive(false);
            contents.gameObject.SetActive(true);
            TweenAlpha tween = AnimateAlpha(contents, 0.3f, 0.0f, 1.0f);
            // Both directions share one TweenAlpha on the contents. Clearing its finished
            // callbacks stops a pending dismiss callback from deactivating the contents right
            // after they reopen.
            tween.onFinished.Clear();
            isOpen = true;
        }

        /// <summary>
        /// Hide the contents of the menu
        /// </summary>
        public void DismissPauseMenu()
        {
            TweenAlpha tween = AnimateAlpha(contents, 0.3f, 1.0f, 0.0f);
            // Deactivation waits for this finish callback; if the menu is activated before then,
            // the callback is cleared and never runs.
            tween.AddOnFinished(OnDoneFading);
            isOpen = false;
        }

        private void OnDoneFading()
        {
            contents.gameObject.SetActive(false);
        }

        /// <summary>
        /// Animate the alpha of a ui item
        /// </summary>
        /// <param name="item"></param>
        /// <param name="duration"></param>
        /// <param name="fromAlpha"></param>
        /// <param name="toAlpha"></param>
        private TweenAlpha AnimateAlpha(UIWidget item, float duration, float fromAlpha, float toAlpha)
        {
            // Each widget keeps one tween that is reused, so every call overwrites duration and
            // endpoints and restarts from the beginning.
            TweenAlpha tween = GameObjectUtil.GetAndAddIfMissingComponent<TweenAlpha>(item.gameObject);
            tween.duration = duration;
            tween.from = fromAlpha;
            tween.to = toAlpha;
            tween.method = UITweener.Method.EaseInOut;
            tween.ResetToBeginning();
            tween.PlayForward();
            return tween;
        }
    }
}
