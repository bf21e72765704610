
/*
 * Starts each turn: it decides whether the turn is a replay, saves a snapshot of live turns, and
 * announces the turn with the blackboard's flags. When the listening sequence reports completion,
 * it goes to turn-ended if the match has a winner and to the player's turn otherwise.
 */
namespace RalveZa
{
  //
  // State when a new turn has been started
  //
  public class BattleFlowStartNewTurnState : MonoBehaviourState<BattleFlowBlackboard>
  {
    [Inject] public StartNewTurnSignal startNewTurnSignal { get; set; }
    [Inject] public StartNewTurnSequenceCompleteSignal startNewTurnSequenceCompleteSignal { get; set; }

    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);

      // Registered before the dispatch below so a sequence that completes during it is still
      // caught; AddOnce removes it afterwards.
      startNewTurnSequenceCompleteSignal.AddOnce(OnStartNewTurnSequenceComplete);

      // Captured before SetupReplayIfApplicable clears the flag, so the signal still reports the
      // skip.
      bool isSkippingReplay = data.isSkippingReplay;

      SetupReplayIfApplicable();

      if (!data.isReplayMode)
      {
        SaveCurrentState();
      }

      startNewTurnSignal.Dispatch(new StartNewTurnSignalParams(
        data.showConfirm,
        isSkippingReplay,
        data.isReplayMode,
        data.matchJustLoaded,
        data.currentMatch
      ));

      // One-shot flags: they apply only to the first turn started after they were set.
      data.showConfirm = false;
      data.matchJustLoaded = false;
    }

    void SaveCurrentState()
    {
      data.previousSnapshot = data.currentMatch.state.ToStateVo().GetSerializedState();

      // A mismatch with the server's final snapshot is only logged; the local snapshot is kept.
      if (data.previousSnapshot != data.currentMatch.vo.final_snapshot)
      {
        Logger.Error("Match state is not the same!");
        Logger.Error(data.previousSnapshot);
        Logger.Error(data.currentMatch.vo.final_snapshot);
      }
    }

    void OnStartNewTurnSequenceComplete()
    {
      if (data.currentMatch.state.winnerId != null)
      {
        data.isGameOver = true;
        stateMachine.ChangeState<BattleFlowPlayerTurnEndedState>();
      }
      else
      {
        stateMachine.ChangeState<BattleFlowPlayerTurnState>();
      }
    }

    void SetupReplayIfApplicable()
    {
      if (data.isSkippingReplay)
      {
        data.isReplayMode = false;
        data.isSkippingReplay = false;
      }
      else
      {
        data.isReplayMode = IsReplay();
      }
    }

    bool IsReplay()
    {
      if (GameProperties.skipReplay)
      {
        return false;
      }

      var match = data.currentMatch;

      if (match.type == MatchType.PVE || match.type == MatchType.CPU)
      {
        return false;
      }

      var matchStateVo = match.state;
      var totalTurns = match.turnActions.totalTurns;

      // Replays only while recorded turns remain. With totalTurns 4 and currentTurn 2, a PVP match
      // replays if the current player is not this device's user; at currentTurn 4 it does not.
      if (totalTurns > 0 && matchStateVo.currentTurn < totalTurns)
      {
        if (match.type == MatchType.PVP)
        {
          return matchStateVo.currentPlayerState.id != data.deviceUserId;
        }
        else
        {
          return true;
        }
      }

      return false;
    }
  }
}
