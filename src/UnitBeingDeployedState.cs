/*
 * OnEnter adds listeners and shows the move range under the same conditions that OnExit checks
 * before removing them and hiding the range, so each entry is undone on exit whichever state
 * follows. The handlers only ask the machine to change state.
 */
using Vector3 = UnityEngine.Vector3;

namespace RalveZa
{
    /// <summary>
    /// State while a unit is being deployed. A dravavik unit stays hidden for the whole state.
    /// Non-enemy units show their move range and can move on to the ghost or executing-action
    /// states.
    /// </summary>
    public class UnitBeingDeployedState : State<UnitStateBlackboard>
    {
        [Inject]
        public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }
        
        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            // Every piece, of any team, can leave this state by being unselected.
            data.mediator.unitUnselected.AddListener(OnUnselected);

            UnitModel unit = data.model as UnitModel;

            if (unit != null && unit.isDravavik)
            {
                // A direct cast, so a dravavik unit whose view is not a UnitView throws here.
                UnitView unitView = (UnitView)data.view;
                unitView.SetVisibility(false);
            }

            // Enemy units get no destination or action listeners, so unselecting is their only way
            // out of this state.
            if (unit != null && data.model.team != PlayerTeam.Enemy)
            {
                data.mediator.destinationSelected.AddListener(OnDestinationSelected);
                data.mediator.actionStarted.AddListener(OnActionStarted);

                // This cast throws if the mediator is another type, so the null check below
                // catches only a missing mediator.
                UnitMediator unitMediator = (UnitMediator) data.mediator;

                if (unitMediator != null)
                {
                    UnitRangeView unitRangeView = unitMediator.GetComponent<UnitRangeView>();

                    if (unit.currentTile != null)
                    {
                        // The range is computed from the unit's current tile with 0 as the last
                        // argument and stored on the model, where UnitShowAttackRangeState can
                        // reuse it. A unit without a tile shows no range.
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

            if (unit != null && unit.isDravavik)
            {
                UnitView unitView = data.view as UnitView;
                unitView.SetVisibility(true);
            }

            if (unit != null && data.model.team != PlayerTeam.Enemy)
            {
                data.mediator.destinationSelected.RemoveListener(OnDestinationSelected);
                data.mediator.actionStarted.RemoveListener(OnActionStarted);

                UnitRangeView unitRangeView = data.mediator.GetComponent<UnitRangeView>();

                // Hiding is skipped when the mediator has no UnitRangeView component.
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
