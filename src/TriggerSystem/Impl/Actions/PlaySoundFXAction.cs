/*
 * Plays a sound effect using trigger parameters for the file, the volume and the looping flag,
 * then returns without waiting for it.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("PlaySoundFX", "Play SFX", "Sound", "Plays a SFX.",
       "Play ({0}) SFX with volume ({1}) with loop state: ({2}).")]
    public class PlaySoundFXAction : TriggerAction
    {
        [Inject]
        public IAudioService audioService { get; set; }

        [TriggerParam(0, "SFX file")]
        private string file
        {
            get { return GetParamValue<string>(0); }
        }

        [TriggerParam(1, "Volume")]
        private float volume
        {
            get { return GetParamValue<float>(1); }
        }

        [TriggerParam(2, "Looping?")]
        private bool loop
        {
            get { return GetParamValue<bool>(2); }
        }

        public override IEnumerator Execute()
        {
            // The effect is always placed at Vector3.zero and the last flag is always false; only
            // the file, the volume and the loop setting come from the trigger.
            this.audioService.PlayFX(this.file, Vector3.zero, this.volume, this.loop, false);
            yield break;
        }
    }
}
