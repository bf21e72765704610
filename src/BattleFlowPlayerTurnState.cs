/*
 * Runs the player's turn in the battle flow. On entry it subscribes to four signals and announces
 * the turn, and on exit it unsubscribes the same four. Executed commands move the flow to the
 * turn-ended state, flagging game over when needed. A restart first bumps a per-user restart count
 * in the match metadata on the server. It then sends an analytics record and, once the current
 * command completes, rebuilds the match from the saved snapshot.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using Newtonsoft.Json;

namespace RalveZa
{
  //
  // Entered when waiting for a use action
  //
  public class BattleFlowPlayerTurnState : MonoBehaviourState<BattleFlowBlackboard>
  {
    [Inject] public StartPlayerTurnSignal startPlayerTurn { get; set; }
    [Inject] public ExecuteCommandEndSignal commandExecuted { get; set; }
    [Inject] public SkipReplaySignal skipReplaySignal { get; set; }
    [Inject] public PlayReplayAgainSignal playReplayAgainSignal { get; set; }
    [Inject] public RestartTurnSignal restartTurnSignal { get; set; }

    [Inject] public IPlayerCommandService playerCommandService { get; set; }
    [Inject] public IMessageService messageService { get; set; }
    [Inject] public IAnalyticsService analyticsService { get; set; }
    [Inject] public IMatchPlayers matchPlayers { get; set; }
    [Inject] public ICurrentMatchService currentMatchService {get;set;}
    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);

      // Cleared on every entry so a flag set during an earlier turn does not carry into this one.
      data.isGameOver = false;
      commandExecuted.AddListener(OnCommandExecuted);
      skipReplaySignal.AddListener(OnSkipPlayback);
      playReplayAgainSignal.AddListener(OnPlayReplayAgain);
      restartTurnSignal.AddListener(OnRestartTurn);

      // Listeners are attached before this dispatch so a command that finishes during it is still
      // handled.
      startPlayerTurn.Dispatch(data);
    }

    void OnPlayReplayAgain()
    {
      data.matchStateVo = null;
      stateMachine.ChangeState<BattleFlowInitMatchState>();
    }

    public override void OnExit(StateTransitionData transitionData)
    {
      base.OnExit(transitionData);

      commandExecuted.RemoveListener(OnCommandExecuted);
      skipReplaySignal.RemoveListener(OnSkipPlayback);
      playReplayAgainSignal.RemoveListener(OnPlayReplayAgain);
      restartTurnSignal.RemoveListener(OnRestartTurn);
    }

    void OnCommandExecuted(IPlayerCommand playerCommand)
    {
      // Any other command type is ignored and the turn continues; both handled types lead to the
      // same state, told apart only by isGameOver.
      if (playerCommand is EndTurnPlayerCommand)
      {
        stateMachine.ChangeState<BattleFlowPlayerTurnEndedState>();
      }
      else if (playerCommand is GameOverPlayerCommand)
      {
        data.isGameOver = true;
        stateMachine.ChangeState<BattleFlowPlayerTurnEndedState>();
      }
    }

    void OnSkipPlayback()
    {
      stateMachine.ChangeState<BattleFlowSkipReplayState>();
    }

    void OnRestartTurn()
    {
      messageService.ShowMessageLarge("Loading...", -1f);
      UpdateMatchRestartCount(SendAnalytics);
    }

    void SendAnalytics()
    {
      var type = data.currentMatch.type.id;
      // Post-increment: the record gets the count from before this restart, e.g. 0 on the first,
      // while the blackboard moves to 1.
      var restarts = data.restartCount++;
      // The key exists here because UpdateMatchRestartCount writes it into the local metadata
      // before its server call; a non-numeric value would make int.Parse throw.
      var recursiveRestarts = int.Parse(data.currentMatch.vo.metadata["turn_restart_" + data.deviceUserId]) + 1;
      var atTurn = data.currentMatch.state.currentTurn;
      var userBonus = matchPlayers.userPlayer.objectivesBonusPoints;
      var aiBonus = matchPlayers.nonUserPlayer.objectivesBonusPoints;
      var restartTurnRecord = new RestartTurnAnalyticsRecord(type, restarts, recursiveRestarts, atTurn, userBonus, aiBonus);
      analyticsService.SendRecord(restartTurnRecord, EAnalyticsRecordFilter.Turbo);

      playerCommandService.CallWhenCurrentCommandCompletes(OnCommandServiceReady);
    }


    void UpdateMatchRestartCount(Action onMetadataCompleteCallback)
    {
      var matchMetaData = new Dictionary<string, string>(); 
      string matchMetaDataKey = "turn_restart_" + data.deviceUserId;

      // A user with no stored count starts from "0", so the first restart stores "1"; a stored "2"
      // becomes "3".
      if (data.currentMatch.vo.metadata.ContainsKey(matchMetaDataKey))
      {
        matchMetaData[matchMetaDataKey] = data.currentMatch.vo.metadata[matchMetaDataKey];
      }
      else
      {
        matchMetaData.Add(matchMetaDataKey, "0");
      }

      var recursiveRestarts = int.Parse(matchMetaData[matchMetaDataKey]) + 1;

      // The local match metadata changes before the server answers and stays changed if the
      // request fails.
      data.currentMatch.vo.metadata[matchMetaDataKey] = recursiveRestarts.ToString();
      matchMetaData[matchMetaDataKey] = recursiveRestarts.ToString();

      // Only this user's key is sent. On failure an error is shown, closing it unloads the match,
      // and the callback never runs.
      currentMatchService.UpdateMatchMetadata(
        matchMetaData,
        new MatchOperationSuccessHandler((MatchVO matchVO) =>
        {
          onMetadataCompleteCallback();
        }),
        new MatchOperationFailureHandler((string errorMsg) =>
        {
          messageService.ShowError(errorMsg, delegate
          {
            currentMatchService.UnloadCurrentMatch();
          });
        }));
    }

    void OnCommandServiceReady()
    {
      playerCommandService.ClearCommandQueue();
      messageService.HideMessage();
      // Rebuilds from previousSnapshot, which BattleFlowStartNewTurnState saves at the start of
      // each non-replay turn.
      data.matchStateVo = JsonConvert.DeserializeObject<MatchStateVO>(data.previousSnapshot);
      stateMachine.ChangeState<BattleFlowInitMatchState>();
    }
  }
}
