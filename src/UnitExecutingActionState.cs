/*
 * Entered when a unit starts an action: it plays a short UI sound, then waits for the mediator's
 * actionComplete signal before moving the unit to UnitFinishedTurnState. The listener is removed
 * on exit, so a later completion cannot trigger a change from another state.
 */
using Vector3 = UnityEngine.Vector3;

namespace RalveZa
{
    public class UnitExecutingActionState : State<UnitStateBlackboard>
    {
        [Inject]
        public IAudioService audioService { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            audioService.PlayFX("Sounds/ui/elec-beep-neg-1", Vector3.zero, 0.2f);
            data.mediator.actionComplete.AddListener(OnExecuteCommandEnd);
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.mediator.actionComplete.RemoveListener(OnExecuteCommandEnd);
        }

        private void OnExecuteCommandEnd()
        {
            stateMachine.ChangeState<UnitFinishedTurnState>();
        }
    }
}
