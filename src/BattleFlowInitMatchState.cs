/*
 * Builds the match state after the scene has loaded. On entry it registers a one-shot completion
 * listener, disables EasyTouch input and dispatches init parameters built from the blackboard.
 * When the match state is ready, it applies the saved graphics settings and moves to playback for
 * archived matches or to a new turn otherwise.
 */
using UnityEngine;

namespace RalveZa
{
    public class BattleFlowInitMatchState : MonoBehaviourState<BattleFlowBlackboard>
    {
        [Inject]
        public InitMatchStateSignal initMatchStateSignal { get; set; }
        
        [Inject]
        public InitMatchStateCompleteSignal initMatchStateCompleteSignal { get; set; }

        [Inject]
        public IGraphicsOptionsService graphicsOptionsService { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);

            // The listener is added before the dispatch, so a completion raised during the
            // dispatch itself is still caught.
            initMatchStateCompleteSignal.AddOnce(OnMatchSceneReady);
            // Touch input is switched off here and is not switched back on in this state.
            EasyTouch.instance.enable = false;

            MatchStateInitParams matchStateInitParams = new MatchStateInitParams(data.currentMatch, data.isArchivedMatch, data.deviceUserId, data.matchStateVo);
            initMatchStateSignal.Dispatch(matchStateInitParams);
        }

        private void OnMatchSceneReady(MatchStateModel matchStateModel)
        {
            graphicsOptionsService.ApplyCurrentlySavedSettings();
            if (data.isArchivedMatch)
            {
                stateMachine.ChangeState<BattleFlowPlaybackState>();
            }
            else
            {
                stateMachine.ChangeState<BattleFlowStartNewTurnState>();
            }
        }
    }
}
