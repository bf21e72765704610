/*
 * Adds nothing after the base movement visuals; in playback it only asks for no playback delay.
 */
using System.Collections;

namespace RalveZa {
    public class WaitUnitVisualPlayerCommand : MoveOrActUnitVisualCommand<WaitUnitPlayerCommandResult> {
        protected override IEnumerator Play(WaitUnitPlayerCommandResult result, PlayerCommandVisualMode visualMode) {
            if (visualMode == PlayerCommandVisualMode.Playback) {
                NotifyShouldShowPlaybackDelay(false);
            }
            yield break;
        }
    }
}
