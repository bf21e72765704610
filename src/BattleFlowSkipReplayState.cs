/*
 * Jumps a replay to its end: loads the final snapshot, sets the skip flag
 * BattleFlowStartNewTurnState consumes, and reinitialises the match.
 */
namespace RalveZa
{
  public class BattleFlowSkipReplayState : State<BattleFlowBlackboard>
  {
    public override void OnEnter(StateTransitionData transitionData)
    {
      base.OnEnter(transitionData);

      data.matchStateVo = MatchStateVO.DeserializeState(data.currentMatch.vo.final_snapshot);
      data.isSkippingReplay = true;

      stateMachine.ChangeState<BattleFlowInitMatchState>();
    }
  }
}
