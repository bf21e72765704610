/*
 * Active while a piece is selected. It plays a scroll sound and listens for unselection on every
 * piece; for the player's own units it also shows the move range and listens for a destination or
 * an action. OnExit repeats the same team and type checks, so it removes exactly the listeners
 * that OnEnter added.
 */
using UnityEngine;

namespace RalveZa
{
    public class UnitSelectedState : State<UnitStateBlackboard>
    {
        [Inject]
        public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }
        [Inject]
        public IAudioService audioService { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            audioService.PlayFX("Sounds/ui/scroll", Vector3.zero, 0.4f);
            data.mediator.unitUnselected.AddListener(OnUnselected);

            UnitModel unit = data.model as UnitModel;

            // Enemy units can be selected but get no destination or action listeners, so they can
            // only be unselected.
            if (unit != null && data.model.team != PlayerTeam.Enemy)
            {
                data.mediator.destinationSelected.AddListener(OnDestinationSelected);
                data.mediator.actionStarted.AddListener(OnActionStarted);

                // Unlike the deployment state, this uses as, so a mediator of another type skips
                // the range display instead of throwing.
                UnitMediator unitMediator = data.mediator as UnitMediator;

                if (unitMediator != null)
                {
                    UnitRangeView unitRangeView = unitMediator.GetComponent<UnitRangeView>();

                    if (unit.currentTile != null)
                    {
                        // Recomputed on each entry and stored on the model, replacing any earlier
                        // range. A unit with no current tile keeps its old activeRange and shows
                        // nothing.
                        unit.activeRange = unitRangeGenerator.GetRangePaths(unit, unit.currentTile, 0);
                        unitRangeView.ShowRange(unit.activeRange, null, true, true);
                    }
                }
            }
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.mediator.unitUnselected.RemoveListener(OnUnselected);

            UnitModel unit = data.model as UnitModel;

            if (unit != null && data.model.team != PlayerTeam.Enemy)
            {
                data.mediator.destinationSelected.RemoveListener(OnDestinationSelected);
                data.mediator.actionStarted.RemoveListener(OnActionStarted);

                UnitRangeView unitRangeView = data.mediator.GetComponent<UnitRangeView>();

                if (unitRangeView != null)
                {
                    unitRangeView.HideRange();
                    unitRangeView.HideAro();
                }
            }
        }

        private void OnUnselected()
        {
            stateMachine.ChangeState<UnitUnselectedState>();
        }

        private void OnDestinationSelected()
        {
            stateMachine.ChangeState<UnitGhostState>();
        }

        private void OnActionStarted()
        {
            stateMachine.ChangeState<UnitExecutingActionState>();
        }
    }
}
