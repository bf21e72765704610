/*
 * Idle state of a piece: it only listens for the mediator's unitSelected signal, moves to
 * UnitSelectedState when it fires and drops the listener on exit.
 */
namespace RalveZa
{
    public class UnitUnselectedState : State<UnitStateBlackboard>
    {
        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            data.mediator.unitSelected.AddListener(OnUnitSelected);
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.mediator.unitSelected.RemoveListener(OnUnitSelected);
        }

        private void OnUnitSelected()
        {
            stateMachine.ChangeState<UnitSelectedState>();
        }
    }
}
