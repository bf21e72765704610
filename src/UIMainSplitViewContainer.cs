/*
 * Starts the garage music loop on every enable when an audio service has been injected, and lets
 * callers show or hide the home button's object.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

using RalveZa;

namespace RalveZa
{
    public class UIMainSplitViewContainer : View
    {
        public InputDetectable homeButtonInputDetectable;

        [Inject]
        public IAudioService audioService { get; set; }

        protected void OnEnable()
        {
            if (audioService != null)
                audioService.PlayMusic("Sounds/music/garage_loop2", 0.3f, false);
        }

        public void SetHqButtonActive(bool active)
        {
            homeButtonInputDetectable.gameObject.SetActive(active);
        }
    }
}
