/*
 * Holds a piece until the mediator's playerTurnStarted signal fires, then moves it to
 * UnitUnselectedState; the listener is removed on exit, so it only acts while this state is
 * current.
 */
namespace RalveZa
{
    public class UnitWaitingTurnStartState : State<UnitStateBlackboard>
    {
        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            data.mediator.playerTurnStarted.AddListener(OnPlayerStarted);
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.mediator.playerTurnStarted.RemoveListener(OnPlayerStarted);
        }

        private void OnPlayerStarted()
        {
            stateMachine.ChangeState<UnitUnselectedState>();
        }
    }
}
