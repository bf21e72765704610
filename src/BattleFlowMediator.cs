/*
 * Builds and starts the battle-flow state machine for this GameObject. Start creates one
 * blackboard, then a coroutine registers the states one per frame, all sharing that blackboard,
 * and names source states for several of them through AddFrom. After the last registration it sets
 * the initializing state as the first state and starts the machine. OnRemove takes out a subset of
 * the states and drops the references to the machine and blackboard.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using strange.extensions.context.api;

namespace RalveZa
{
    public class BattleFlowMediator : Mediator
    {
        [Inject]
        public BattleFlowView view { get; set; }

        [Inject]
        public IStateMachine<BattleFlowBlackboard> battleFlowStateMachine { get; set; }
        public BattleFlowBlackboard blackboard { get; private set; }

        private void Start()
        {
            // Every state added below gets this same instance, so all data passed between states
            // lives here.
            blackboard = new BattleFlowBlackboard();
            StartCoroutine(ConfigureStateMachine());
        }

        private IEnumerator ConfigureStateMachine()
        {
            // The Initializing, StartNewTurn and PlayerTurn states are added as new components.
            // The InitMatch and Pnp states are fetched with GetComponent, so they must already be
            // on this GameObject.
            battleFlowStateMachine.AddState(gameObject.AddComponent<BattleFlowInitializingState>(), blackboard);
            // Each yield return null waits one frame before the next registration.
            yield return null;

            // The AddFrom list names source states for this state. For example, InitMatch lists
            // Initializing, which moves here once the scene is ready.
            battleFlowStateMachine
                .AddState(gameObject.GetComponent<BattleFlowInitMatchState>(), blackboard)
                .AddFrom<BattleFlowInitializingState>()
                .AddFrom<BattleFlowPnpState>()
                .AddFrom<BattleFlowSkipReplayState>()
                .AddFrom<BattleFlowPlayerTurnState>();
            yield return null;

            battleFlowStateMachine.AddState(gameObject.AddComponent<BattleFlowStartNewTurnState>(), blackboard);
            yield return null;

            battleFlowStateMachine.AddState(gameObject.AddComponent<BattleFlowPlayerTurnState>(), blackboard);
            yield return null;

            battleFlowStateMachine
                .AddState<BattleFlowPlayerTurnEndedState>(blackboard)
                .AddFrom<BattleFlowPlayerTurnState>()
                .AddFrom<BattleFlowStartNewTurnState>();
            yield return null;

            battleFlowStateMachine
                .AddState(gameObject.GetComponent<BattleFlowPnpState>(), blackboard)
                .AddFrom<BattleFlowPlayerTurnEndedState>();
            yield return null;

            battleFlowStateMachine
                .AddState<BattleFlowUpdateMatchState>(blackboard)
                .AddFrom<BattleFlowPlayerTurnEndedState>();
            yield return null;

            battleFlowStateMachine
                .AddState<BattleFlowReturnToMenuState>(blackboard)
                .AddFrom<BattleFlowPlayerTurnEndedState>()
                .AddFrom<BattleFlowGameOverState>()
                .AddFrom<BattleFlowUpdateMatchState>()
                .AddFrom<BattleFlowPnpState>();
            yield return null;

            battleFlowStateMachine
                .AddState<BattleFlowGameOverState>(blackboard)
                .AddFrom<BattleFlowPlayerTurnEndedState>()
                .AddFrom<BattleFlowInitializingState>()
                .AddFrom<BattleFlowPlaybackState>()
                .AddFrom<BattleFlowInitMatchState>();
            yield return null;

            battleFlowStateMachine
                .AddState<BattleFlowPlaybackState>(blackboard)
                .AddFrom<BattleFlowInitMatchState>();
            yield return null;

            battleFlowStateMachine
                .AddState<BattleFlowSkipReplayState>(blackboard)
                .AddFrom<BattleFlowPlayerTurnState>();
            yield return null;

            // The first state is set only after every registration, so the machine starts after
            // eleven frame waits.
            battleFlowStateMachine.SetInitialState<BattleFlowInitializingState>();
            battleFlowStateMachine.Start();
            yield return null;
        }

        public override void OnRemove()
        {
            base.OnRemove();
            // Only the five listed states are removed before the references are cleared.
            battleFlowStateMachine.RemoveState<BattleFlowInitializingState>();
            battleFlowStateMachine.RemoveState<BattleFlowPlayerTurnState>();
            battleFlowStateMachine.RemoveState<BattleFlowPlayerTurnEndedState>();
            battleFlowStateMachine.RemoveState<BattleFlowPnpState>();
            battleFlowStateMachine.RemoveState<BattleFlowGameOverState>();
            battleFlowStateMachine = null;
            blackboard = null;
        }
    }
}
