/*
 * First battle state. It copies the service's current match into the blackboard, marks the match
 * as just loaded and dispatches scene initialization. When the scene reports ready through a
 * one-shot listener, it moves to the match-init state.
 */
namespace RalveZa
{
    public class BattleFlowInitializingState : MonoBehaviourState<BattleFlowBlackboard>
    {
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }
        
        [Inject]
        public IUserModel userModel { get; set; }
        
        [Inject]
        public InitMatchSceneSignal initMatchSceneSignal { get; set; }
        
        [Inject]
        public InitMatchSceneCompleteSignal initMatchSceneCompleteReadySignal { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);

            initMatchSceneCompleteReadySignal.AddOnce(SetMatchSceneReady);
            data.matchJustLoaded = true;
            data.currentMatch = currentMatchService.currentMatch;
            // The logged-in user's player entry supplies the archived flag, which later chooses
            // playback over a new turn, and the id stored as deviceUserId.
            PlayerModel player = data.currentMatch.players.GetPlayer(userModel.id);
            data.isArchivedMatch = player.archived;
            data.deviceUserId = player.id;

            initMatchSceneSignal.Dispatch(data.currentMatch);
        }

        private void SetMatchSceneReady(MatchModel match)
        {
            stateMachine.ChangeState<BattleFlowInitMatchState>();
        }
    }
}
