/*
 * Plays a video full screen on a handheld device with a black background, hidden controls and
 * aspect-fill scaling, using the file name from the trigger.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("PlayVideo", "Play video", "Video", "Plays video.",
        "Play ({0})")]
    public class PlayVideoAction : TriggerAction
    {
        [Inject]
        public IAudioService audioService { get; set; }

        [TriggerParam(0, "Video file name")]
        string fileName
        {
            get { return GetParamValue<string>(0); }
        }

        public override IEnumerator Execute()
        {
            string videoPath = this.fileName;
            // The file name is used as the path unchanged, and the coroutine does not wait on
            // anything after this call.
            Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFill);
            yield break;
        }
    }
}
