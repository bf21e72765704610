/*
 * Plays one music file at a given volume by passing both trigger parameters straight to the audio
 * service.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("PlayMusic", "Play music", "Sound", "Plays music.",
        "Play ({0}) at ({1}) volume.")]
    public class PlayMusicAction : TriggerAction
    {
        [Inject]
        public IAudioService audioService { get; set; }

        [TriggerParam(0, "Music file")]
        string file
        {
            get { return GetParamValue<string>(0); }
        }

        [TriggerParam(1, "Volume")]
        float volume
        {
            get { return GetParamValue<float>(1); }
        }

        public override IEnumerator Execute()
        {
            // The third argument is false here, while the second track in the match-music action
            // passes true.
            this.audioService.PlayMusic(this.file, this.volume, false);
            yield break;
        }
    }
}
