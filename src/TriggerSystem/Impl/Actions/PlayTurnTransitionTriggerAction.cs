/*
 * Shows the turn-transition screen for the player whose turn has begun. Execute works out the
 * opponent, the name to display and the day range from the current match. It waits one frame, then
 * pushes the TURN_TRANSITION view through the navigation service and waits on that view's Show
 * coroutine. The transition type is NORMAL when the local player is the current player and REPLAY
 * otherwise, and it counts down when the match has a limited length.
 */
using System.Collections;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("PlayTurnTransition", "Play turn transition", "UI", 
	"Plays the turn transition.", "Play the turn transition for {0} seconds (or {1} seconds if there is a chat message) .")]
    public class PlayTurnTransitionTriggerAction : TriggerAction
    {
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public IMatchPlayers matchPlayers { get; set; }


        [TriggerParam(0, "Seconds")]
        private float secs
        {
            get { return GetParamValue<float>(0); }
        }

        [TriggerParam(1, "Chat seconds")]
        private float chatSecs
        {
            get { return GetParamValue<float>(1); }
        }

        public override IEnumerator Execute()
        {
            MatchModel currentMatch = currentMatchService.currentMatch;

            PlayerStateModel psm = currentMatch.state.currentPlayerState;
            // This is a reference comparison, so the local player object has to be the very same
            // instance as the current player state.
            var currentPlayerIsViewing = matchPlayers.localPlayer == psm;

            // Starts as the current player, so with fewer than two player states the opponent is
            // the current player.
            PlayerStateModel opponent = psm;

            if (currentMatch.state.playerStates.Count >= 2)
            {
                // Uses the first player state unless it belongs to the current player, in which
                // case the second one is used; any states after the first two are never looked at.
                opponent = currentMatch.state.playerStates[0];
                if (opponent.id == psm.id)
                {
                    opponent = currentMatch.state.playerStates[1];
                }
            }

            string playerText = string.Empty;
            var currPlayer = currentMatch.players.GetPlayer(currentMatch.state.currentPlayerState.id);
            if (currPlayer == null)
            {
                // A current player with no entry in the player list is labelled with the localized
                // "PLAYER 2" when their id matches the computed opponent, and with their raw id
                // otherwise.
                if (currentMatch.state.currentPlayerState.id == opponent.id)
                {
                    playerText = Localization.Get("PLAYER 2");
                }
                else
                {
                    // This should not happen
                    playerText = currentMatch.state.currentPlayerState.id;
                }
            }
            else
            {
                playerText = currPlayer.name;
            }

            int day = this.currentMatchService.currentMatch.state.currentDay;
            int fromDay = day;

            // Outside PVP the transition starts from the previous day, so day 3 gives fromDay 2;
            // in PVP, or on day 1, fromDay equals day.
            if (this.currentMatchService.currentMatch.type.id != MatchType.PVP.id && day > 1)
            {
                fromDay = day - 1;
            }

            // A day of 0 or below is clamped to 1 for fromDay only; day itself is passed on
            // unchanged.
            if (fromDay < 1)
            {
                fromDay = 1;
            }

            // this is a hack to wait until chat bubble transition ends becasue StartTurnSequenceCommand is started from signal and it doesn't take into account when these triggers are fired etc.
            // WARNING: ORDER OF THESE TWO LINES IS UTTERLY CRUCIAL!
            yield return null;
            TurnTransitionData.TransitionType transitionType = TurnTransitionData.TransitionType.NORMAL;
            if (!currentPlayerIsViewing)
            {
                transitionType = TurnTransitionData.TransitionType.REPLAY;
            }
            bool isCountdown = matchService.IsMatchLimitedLength(currentMatch.vo);
            TurnTransitionData data = new TurnTransitionData(transitionType, fromDay, day, playerText, isCountdown);
            UINavigationInfo info = new UINavigationInfo(UINavigationOperationType.PUSH, ViewId.TURN_TRANSITION, true, ViewId.INVALID);
            TurnTransitionView view = this.navigationService.PerformNavigationOperation<TurnTransitionView>(info);

            // If navigation returns no view, the action ends quietly and nothing is shown.
            if (view == null)
            {
                yield break;
            }

            // The trigger waits for the whole Show coroutine, which is given the Seconds
            // parameter.
            yield return StartCoroutine(view.Show(data, secs));
        }
    }
}
