/*
 * Plays the end of a turn by blending the match camera to its end-turn shot, then finishes without
 * waiting.
 */
using System.Collections;

namespace RalveZa
{
    public class EndTurnVisualPlayerCommand : VisualPlayerCommand
    {
        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        public override IEnumerator Play(IPlayerCommandResult commandResult, string visualMode)
        {
            matchCameraService.BlendToEndTurnShot();
            yield break;
        }
    }
}
