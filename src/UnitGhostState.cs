/*
 * Covers the time after a destination is picked, while the unit's ghost moves there. Reaching the
 * destination is passed on through the mediator's ghostReachedDestination signal without changing
 * state; starting an action or unselecting leaves the state.
 */
using UnityEngine;

namespace RalveZa
{
    public class UnitGhostState : State<UnitStateBlackboard>
    {
        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            UnitMovementView unitMovementView = data.mediator.GetComponent<UnitMovementView>();
            // This listener is removed by OnGhostReachedDestination itself rather than in OnExit,
            // so it handles one completed move per entry.
            unitMovementView.completedMoveSignal.AddListener(OnGhostReachedDestination);
            data.mediator.actionStarted.AddListener(OnActionStarted);
            data.mediator.unitUnselected.AddListener(OnUnselected);
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.mediator.actionStarted.RemoveListener(OnActionStarted);
            data.mediator.unitUnselected.RemoveListener(OnUnselected);
        }

        private void OnGhostReachedDestination()
        {
            // A direct cast, so a mediator other than UnitMediator throws here.
            UnitMediator unitMediator = (UnitMediator) data.mediator;
            UnitMovementView unitMovementView = unitMediator.GetComponent<UnitMovementView>();
            unitMovementView.completedMoveSignal.RemoveListener(OnGhostReachedDestination);
            unitMediator.ghostReachedDestination.Dispatch();
        }

        private void OnActionStarted()
        {
            stateMachine.ChangeState<UnitExecutingActionState>();
        }

        private void OnUnselected()
        {
            stateMachine.ChangeState<UnitUnselectedState>();
        }
    }
}
