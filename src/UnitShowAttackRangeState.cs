/*
 * Shown while the player holds a tap on a unit: it displays the threat range and, when the hold is
 * released, returns to the state it was entered from.
 */
namespace RalveZa
{
	public class UnitShowAttackRangeState : State<UnitStateBlackboard>
	{
		[Inject]
		public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }

		[Inject]
		public IUnitThreatRangeService unitThreatRangeService { get; set; }

		private IState enteredState;

		public override void OnEnter (StateTransitionData transitionData)
		{
			base.OnEnter (transitionData);
			enteredState = transitionData.fromState;

			UnitMediator unitMediator = (UnitMediator)data.mediator;
			UnitModel unit = (UnitModel) data.model;

			if (unit.currentTile != null)
			{
				// Reuses the range stored by the selected or deployment state and computes one
				// only if none exists.
				if (unit.activeRange == null)
				{
					unit.activeRange = unitRangeGenerator.GetRangePaths(unit, unit.currentTile, 0);
				}

				unitThreatRangeService.ShowThreatRange(unit.activeRange);
			}

			unitMediator.tapAndHold.AddListener(OnTapAndHold);
		}

		private void OnTapAndHold(bool state)
		{
			if (!state)
			{
				// Switches by the remembered state's id, so a piece that came from
				// UnitSelectedState goes back there.
				stateMachine.ChangeState(enteredState.id);
			}
		}

		public override void OnExit (StateTransitionData transitionData)
		{
			base.OnExit (transitionData);

			unitThreatRangeService.HideRange();

			UnitMediator unitMediator = (UnitMediator)data.mediator;
			unitMediator.tapAndHold.RemoveListener(OnTapAndHold);
		}
	}
}
