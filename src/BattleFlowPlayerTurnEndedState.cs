/*
 * Closes a player's turn and picks the next battle state. On entry it plays two UI sounds. If the
 * reward service says rewards are due, it adds the turn's currency reward to the player whose turn
 * just ended. EndTurn then either finishes the game or advances the turn and routes by match type.
 * PNP goes to the Pnp state. CPU and PVE go to a match update followed by a new turn. PVP goes
 * either straight to a new turn or to a match update followed by a return to the menu.
 */
using UnityEngine;

namespace RalveZa
{
    public class BattleFlowPlayerTurnEndedState : State<BattleFlowBlackboard>
    {
        [Inject]
        public PlayerTurnEndedSignal playerTurnEnded { get; set; }
        
        [Inject]
        public IUserModel userModel { get; set; }
        
        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public IMatchPlayRewardService matchPlayRewardService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);

            audioService.PlayFX("Sounds/ui/button_confirm", Vector3.zero, 1, false, false);
            audioService.PlayFX("Sounds/ui/solo_beeps_02", Vector3.zero, 0.5f, false, false);

            // The rewards run before EndTurn advances the player, so currentPlayerState is still
            // the one whose turn ended.
            data.showTurnRewards = matchPlayRewardService.NeedShowRewardScreen(data.currentMatch);
            if (data.showTurnRewards)
            {
                HandleCurrencyRewards();
            }
            
            EndTurn();
        }

        private void EndTurn()
        {
            if (data.isGameOver)
            {
                playerTurnEnded.Dispatch(data.currentMatch.state.playerStates.currentPlayerState);

                // If no winner is recorded, the local user is written as winner on both the match
                // and its state.
                if (string.IsNullOrEmpty(data.currentMatch.state.winnerId))
                {
                    data.currentMatch.winnerId = userModel.id;
                    data.currentMatch.state.winnerId = userModel.id;
                }

                stateMachine.ChangeState<BattleFlowGameOverState>();
                return;
            }

            // The turn count and current player advance before the type checks, so every check
            // below already sees the next player.
            data.currentMatch.state.currentTurn++;
            data.currentMatch.state.playerStates.NextPlayerState(true);
            MatchType matchType = data.currentMatch.type;

            if (matchType == MatchType.PNP)
            {
                playerTurnEnded.Dispatch(data.currentMatch.state.playerStates.currentPlayerState);
                stateMachine.ChangeState<BattleFlowPnpState>();
                return;
            }

            if (matchType == MatchType.CPU || matchType == MatchType.PVE)
            {
                playerTurnEnded.Dispatch(data.currentMatch.state.playerStates.currentPlayerState);
                // Type.ToString gives the namespace-qualified name, such as
                // "RalveZa.BattleFlowStartNewTurnState".
                data.stateAfterMatchUpdate = typeof(BattleFlowStartNewTurnState).ToString();
                stateMachine.ChangeState<BattleFlowUpdateMatchState>();
                return;
            }

            if (matchType == MatchType.PVP)
            {
                // In PVP, if the next player is the local user, the flow goes straight to a new
                // turn. Otherwise it records return-to-menu as the follow-up and updates the match
                // without dispatching playerTurnEnded.
                if (userModel.id == data.currentMatch.state.currentPlayerState.id)
                {
                    playerTurnEnded.Dispatch(data.currentMatch.state.playerStates.currentPlayerState);
                    stateMachine.ChangeState<BattleFlowStartNewTurnState>();
                }
                else
                {
                    data.stateAfterMatchUpdate = typeof(BattleFlowReturnToMenuState).ToString();
                    stateMachine.ChangeState<BattleFlowUpdateMatchState>();
                }
                return;
            }

            // Any match type not handled above is only logged, and no state change happens.
            Logger.Error("Cannot handle match of type '" + matchType.id + "'");
        }

        private void HandleCurrencyRewards()
        {
            // After game over, no reward is added and turnRewardsAmount keeps its previous value.
            if (!data.isGameOver)
            {
                data.turnRewardsAmount = matchPlayRewardService.CalculateCurrencyReward(data.currentMatch.vo);
                data.currentMatch.state.currentPlayerState.accumulatedResponseReward += data.turnRewardsAmount;
            }
        }
    }
}
