/*
 * Finishes a match when the battle flow reaches game over. On entry it clears the input filter and
 * hides the loading screen if the match was just loaded. It then asks the current match service
 * either to acknowledge a match the server already marks complete, or to complete it with the
 * previous snapshot. Success shows the results screen with the balance and inventory items.
 * Failure shows an error, and closing that error moves to the return-to-menu state.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class BattleFlowGameOverState : State<BattleFlowBlackboard>
    {
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }
        
        [Inject]
        public ShowResultsScreenWithRewardsSignal showResultsScreenWithRewardsSignal { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public HideLoadingScreenSignal hideLoadingScreenSignal { get; set; }

        [Inject]
        public IInputService inputService { get; set; }

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            inputService.ClearCurrentFilter();

            // The initializing state sets matchJustLoaded and can move here directly, so the flag
            // is cleared to hide the loading screen only once.
            if (data.matchJustLoaded)
            {
                hideLoadingScreenSignal.Dispatch();
                data.matchJustLoaded = false;
            }

            if (data.currentMatch.serverState.isComplete)
            {
                currentMatchService.AcknowledgeCurrentMatch(OnMatchUpdateSuccess, OnFailure);
            }
            else
            {
                currentMatchService.CompleteCurrentMatch(data.previousSnapshot, OnMatchUpdateSuccess, OnFailure);
            }
        }

        private void OnMatchUpdateSuccess(MatchVO match, List<ItemVO> balanceUpdate, List<ItemVO> inventoryItems, List<ItemVO> updatedInventoryItems)
        {
            showResultsScreenWithRewardsSignal.Dispatch(new ResultsScreenSignalParams(data.currentMatch, balanceUpdate, inventoryItems, null, true));
        }

        private void OnFailure(string errorMessage)
        {
            messageService.ShowError(errorMessage, OnErrorMessageClosed);
        }

        private void OnErrorMessageClosed()
        {
            stateMachine.ChangeState<BattleFlowReturnToMenuState>();
        }
    }
}
