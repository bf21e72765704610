/*
 * Base mediator for game pieces. It exposes parameterless signals that the unit state classes
 * listen to. While registered, it reacts to the end of a player's turn by forcing that player's
 * pieces into UnitFinishedTurnState.
 */
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using System.Collections;

namespace RalveZa
{
    public abstract class GamePieceMediator : Mediator
    {
        [Inject]
        public PlayerTurnEndedSignal playerTurnEnded { get; set; }

        [Inject]
        public IStateMachine<UnitStateBlackboard> unitStateMachine { get; set; }

        public readonly Signal unitSelected = new Signal();
        public readonly Signal unitUnselected = new Signal();
        public readonly Signal destinationSelected = new Signal();
        public readonly Signal actionStarted = new Signal();
        public readonly Signal actionComplete = new Signal();
        public readonly Signal playerTurnStarted = new Signal();
        public GamePieceModel associatedModel;

        public override void OnRegister()
        {
            base.OnRegister();
            playerTurnEnded.AddListener(OnPlayerTurnEnded);
        }
        public override void OnRemove()
        {
            base.OnRemove();
            playerTurnEnded.RemoveListener(OnPlayerTurnEnded);
        }
        public abstract IEnumerator Init(GamePieceModel gamePieceModel);

        /// <summary>
        /// Pieces with no owner, or owned by another player, are left alone. The state check stops
        /// a piece that has already finished from re-entering that state and repeating its enter
        /// steps.
        /// </summary>
        protected virtual void OnPlayerTurnEnded(PlayerStateModel playerState)
        {
            if (associatedModel.owner != null && playerState == associatedModel.owner &&
                !unitStateMachine.currentState.Equals<UnitFinishedTurnState>())
                unitStateMachine.ChangeState<UnitFinishedTurnState>();
        }
    }
}
