/*
 * Mutable data that the battle mediator shares, as a single instance, with every battle-flow
 * state. States read and write it across transitions.
 */
namespace RalveZa
{
    public class BattleFlowBlackboard
    {
        public bool isReplayMode;
        public bool isGameOver;
        public MatchModel currentMatch;
        public MatchStateVO matchStateVo;
        public bool showConfirm;
        public string previousSnapshot;
        public string deviceUserId;
        /// <summary>
        /// Holds a state's type name, such as "RalveZa.BattleFlowStartNewTurnState", for use after
        /// a match update.
        /// </summary>
        public string stateAfterMatchUpdate;
        public bool showTurnRewards;
        public int turnRewardsAmount;
        public bool matchJustLoaded;
        public bool isSkippingReplay;
        public bool isArchivedMatch;
        public int restartCount;
    }
}
