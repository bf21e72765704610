/*
 * Holds the battle flow between pass-and-play turns until the next player can take over. With the
 * global skip-replay setting on, it refreshes the match from the server and asks for a "Next
 * Player" confirmation. In replay mode it waits for any running playback to end. Otherwise it
 * refreshes the match two frames later and restarts match initialisation from the saved snapshot.
 * Any refresh failure offers a retry dialog, and a No answer returns to the menu.
 */
using UnityEngine;

namespace RalveZa
{
  //
  // This "blocker state" waits for any interactions required for a pass and play game
  //
  public class BattleFlowPnpState : MonoBehaviourState<BattleFlowBlackboard>
  {
    [Inject] public IMessageService messageService { get; set; }
    [Inject] public ICurrentMatchService currentMatchService { get; set; }
    [Inject] public SetCinematicModeSignal setCinematicModeSignal { get; set; }
    [Inject] public IPlaybackController playbackController { get; set; }
    [Inject] public NonPlayerControllerEndedSignal nonPlayerControllerEndedSignal { get; set; }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);

      if (!GameProperties.skipReplay)
      {
        if (data.isReplayMode)
        {
          if (playbackController.isPlayback)
          {
            // AddOnce detaches the handler after the first dispatch, so a later playback end does
            // not move the flow again.
            nonPlayerControllerEndedSignal.AddOnce(OnPlaybackComplete);
          }
          else
          {
            OnNextPlayer();
          }
        }
        else
        {
          StartCoroutine(UpdateCurrentMatch());
        }
      }
      else
      {
        messageService.ShowMessageLarge("Loading...", -1.0f);
        currentMatchService.UpdateCurrentMatch(data.previousSnapshot, OnUpdateSuccessSkipReplay, OnUpdateFailed);
      }
    }

    System.Collections.IEnumerator UpdateCurrentMatch()
    {
      // Each yield return null waits one frame, so the loading message and the request start two
      // frames after entry.
      yield return null;
      yield return null;
      messageService.ShowMessageLarge("Loading...", -1.0f);
      currentMatchService.UpdateCurrentMatch(data.previousSnapshot, OnUpdateSuccess, OnUpdateFailed);
    }

    void OnPlaybackComplete()
    {
      OnNextPlayer();
    }

    void OnUpdateSuccessSkipReplay(MatchVO match)
    {
      messageService.ShowConfirmMessage("Next Player", OnConfirmedNextPlayerMessage);
    }

    void OnUpdateFailed(string errorMessage)
    {
      GenericConfirmationDialogView retryDialogPrefab = Resources.Load<GenericConfirmationDialogView>("Prefabs/UI/RetryDialog");
      messageService.ShowDialog("UPDATE_FAILED", "RETRY_BODY", OnMessageClosed,
                                DialogType.YesNo, "MATCH_DIALOG_CONTAINER", retryDialogPrefab);
    }

    void OnMessageClosed(DialogResult dialogResult)
    {
      // Retries with the same success handler the entry branch chose, since both depend on the
      // same skip-replay setting.
      if (dialogResult == DialogResult.Yes)
      {
        if (GameProperties.skipReplay)
        {
          currentMatchService.UpdateCurrentMatch(data.previousSnapshot, OnUpdateSuccessSkipReplay, OnUpdateFailed);
        }
        else
        {
          currentMatchService.UpdateCurrentMatch(data.previousSnapshot, OnUpdateSuccess, OnUpdateFailed);
        }
      }
      else
      {
        stateMachine.ChangeState<BattleFlowReturnToMenuState>();
      }
    }

    void OnUpdateSuccess(MatchVO match)
    {
      data.matchStateVo = MatchStateVO.DeserializeState(data.previousSnapshot);
      // Read and then cleared by BattleFlowStartNewTurnState, which passes it along with the
      // new-turn signal.
      data.showConfirm = true;
      setCinematicModeSignal.Dispatch(true);
      stateMachine.ChangeState<BattleFlowInitMatchState>();
    }

    void OnConfirmedNextPlayerMessage()
    {
      OnNextPlayer();
    }

    void OnNextPlayer()
    {
      stateMachine.ChangeState<BattleFlowStartNewTurnState>();
    }
  }
}
