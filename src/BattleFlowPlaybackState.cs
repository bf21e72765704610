/*
 * Replays an archived match. On entry it turns off fog of war on the match settings, initializes
 * vision for the first two player states on the map grid, shows the playback controls and hides
 * the loading screen. While the state is active it listens for executed commands. A
 * GameOverPlayerCommand sets the game-over and replay flags and moves to the game-over state.
 */
using UnityEngine;

namespace RalveZa
{
    public class BattleFlowPlaybackState : State<BattleFlowBlackboard>
    {
        [Inject]
        public HideLoadingScreenSignal hideLoadingScreenSignal { get; set; }
        
        [Inject]
        public ShowPlaybackControlsSignal showPlaybackControlsSignal { get; set; }
        
        [Inject]
        public InitializePlayerStateVisionSignal initializePlayerStateVisionSignal { get; set; }
        
        [Inject]
        public ExecuteCommandEndSignal commandExecuted { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);

            MatchModel match = data.currentMatch;
            // This change is made on the match model itself, so it remains after the state is
            // left.
            match.settings.useFow = false;
            initializePlayerStateVisionSignal.Dispatch(match.state.playerStates[0], data.currentMatch.map.grid);
            initializePlayerStateVisionSignal.Dispatch(match.state.playerStates[1], data.currentMatch.map.grid);
            showPlaybackControlsSignal.Dispatch();
            hideLoadingScreenSignal.Dispatch();
            // The listener added here is removed in OnExit, so commands executed after leaving
            // this state are not handled.
            commandExecuted.AddListener(OnCommandExecuted);
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            commandExecuted.RemoveListener(OnCommandExecuted);
        }

        private void OnCommandExecuted(IPlayerCommand playerCommand)
        {
            // The as-cast yields null for any other command type, so this is a type test.
            if (playerCommand as GameOverPlayerCommand != null)
            {
                data.isGameOver = true;
                data.isReplayMode = true;
                stateMachine.ChangeState<BattleFlowGameOverState>();
            }
        }
    }
}
