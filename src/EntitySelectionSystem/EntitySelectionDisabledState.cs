/*
 * Waits while entity selection is off. When the enable signal arrives, it records the given player
 * as the controlling player and switches to the enabled state machine, and it listens only between
 * OnEnter and OnExit.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa.EntitySelectionSystem
{
	public class EntitySelectionDisabledState : State<EntitySelectionBlackboard>
	{
		[Inject]
		public EnableEntitySelectionControllerSignal enableControllerSignal {get; set;}

		public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			enableControllerSignal.AddListener(OnNewTurnStarted);
		}

		public override void OnExit(StateTransitionData transitionData)
		{
			base.OnExit(transitionData);
			enableControllerSignal.RemoveListener(OnNewTurnStarted);
		}


		private void OnNewTurnStarted(PlayerStateModel player)
		{
			data.controllingPlayer = player;
			stateMachine.ChangeState<EntitySelectionEnabledStateMachine>();
		}
	}
}
