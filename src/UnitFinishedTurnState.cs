/*
 * Marks a piece as done for the turn. Units dispatch the finished-all-moves signal with true and
 * then wait for the mediator's playerTurnStarted signal before returning to UnitUnselectedState.
 * Buildings return to UnitUnselectedState at once.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitFinishedTurnState : State<UnitStateBlackboard>
    {
        [Inject]
        public UnitFinishedAllMovesSignal unitFinishedAllMovesSignal { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            // Added first, so a building's immediate change of state below leaves OnExit a
            // listener to remove.
            data.mediator.playerTurnStarted.AddListener(OnPlayerTurnEnded);

            UnitModel unitModel = data.mediator.associatedModel as UnitModel;

            if (unitModel != null)
            {
                unitFinishedAllMovesSignal.Dispatch(unitModel, true);
            }

            if (data.mediator.associatedModel is BuildingModel)
                stateMachine.ChangeState<UnitUnselectedState>();
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.mediator.playerTurnStarted.RemoveListener(OnPlayerTurnEnded);
        }

        private void OnPlayerTurnEnded()
        {
            stateMachine.ChangeState<UnitUnselectedState>();
        }
    }
}
