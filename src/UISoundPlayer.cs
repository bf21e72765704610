/*
 * Plays a UI sound effect whenever the InputDetectable on the same GameObject reports a click. The
 * listener is added on enable and removed on disable, so a disabled object stays silent. soundType
 * picks the resource path from soundTable at the moment the click arrives.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.signal.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace RalveZa
{
    public class UISoundPlayer : View
    {
        public UISoundType soundType;

        InputDetectable input;

        /// <summary>
        /// SHORT1 and SERVO share one path, as do SHORT2 and AFFIRM. A soundType with no entry here
        /// makes the Dictionary indexer throw KeyNotFoundException on click.
        /// </summary>
        Dictionary<UISoundType, string> soundTable = new Dictionary<UISoundType, string> 
        {
            {UISoundType.SHORT1 , "Sounds/ui/servo-short"},
            {UISoundType.SHORT2, "Sounds/ui/affirm_short2"},
            {UISoundType.LONG1, "Sounds/ui/affirm_long"},
            {UISoundType.LONG2, "Sounds/ui/affirm_long2"},
            {UISoundType.SERVO, "Sounds/ui/servo-short"},
            {UISoundType.BLEEP, "Sounds/ui/dtmf"},
            {UISoundType.INDICATE, "Sounds/ui/indicate"},
            {UISoundType.AFFIRM, "Sounds/ui/affirm_short2"}
        };

        [Inject]
        public IAudioService audioService { get; set;}

        protected void OnEnable()
        {
            // Looked up again on every enable. If the component is absent, no listener is added
            // and OnDisable has nothing to remove.
            input = this.gameObject.GetComponent<InputDetectable>();
            if (input != null)
            {
                input.inputClickSignal.AddListener(PlaySound);
            }
        }

        protected void OnDisable()
        {
            if (input != null)
            {
                input.inputClickSignal.RemoveListener(PlaySound);
            }
        }

        string GetSoundPath()
        {
            return soundTable [this.soundType];
        }

        void PlaySound(InputDetectable input)
        {
            // The path is read on each click, so changing soundType at runtime takes effect on the
            // next click.
            audioService.PlayFX(GetSoundPath(), UnityEngine.Vector3.zero, 0.8f, false, false);
        }
    }
}
