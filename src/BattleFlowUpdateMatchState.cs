/*
 * Refreshes the current match from the server and offers a retry dialog on failure. It then moves
 * to whichever state the blackboard's stateAfterMatchUpdate names; declining the retry leads to
 * that same state without an update.
 */
namespace RalveZa
{
  public class BattleFlowUpdateMatchState : State<BattleFlowBlackboard>
  {
    [Inject] public IMessageService messageService { get; set; }
    [Inject] public ICurrentMatchService currentMatchService { get; set; }
    [Inject] public IUserModel userModel { get; set; }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);
      currentMatchService.UpdateCurrentMatch(data.previousSnapshot, OnUpdateSuccess, OnUpdateFailed);
    }

    void OnUpdateFailed(string errorMessage)
    {
      GenericConfirmationDialogView retryDialogPrefab = UnityEngine.Resources.Load<GenericConfirmationDialogView>("Prefabs/UI/RetryDialog");
      messageService.ShowDialog("UPDATE_FAILED", "RETRY_BODY", OnMessageClosed,
                                DialogType.YesNo, "MATCH_DIALOG_CONTAINER", retryDialogPrefab);
    }

    void OnMessageClosed(DialogResult dialogResult)
    {
      if (dialogResult == DialogResult.Yes)
      {
        currentMatchService.UpdateCurrentMatch(data.previousSnapshot, OnUpdateSuccess, OnUpdateFailed);
      }
      else
      {
        ExitState();
      }
    }

    void OnUpdateSuccess(MatchVO match)
    {
      // PVE matches store the returned match as the campaign match, which the map nodes treat as a
      // campaign in progress while it is non-null.
      if (data.currentMatch.type == MatchType.PVE)
      {
        userModel.currentCampaignMatch = match;
      }

      ExitState();
    }

    void ExitState()
    {
      stateMachine.ChangeState(data.stateAfterMatchUpdate);
    }
  }
}
