/*
 * Builds the battle list cells from matches. SetData in the base class first runs
 * TransformInputData, which sorts the matches by their update time. It then runs
 * TransformInputToOutputData, which turns each match into a BattleCellInfo using the injected
 * match service and server time service.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
    public class BattlesListViewDataSource : DefaultListViewDataSource<MatchVO, BattleCellInfo, BattleCellView>
    {
        [Inject]
        public IMatchService matchService { get; set; }

        [Inject]
        public IServerTimeService serverTimerService { get; set; }

        /// <summary>
        /// OrderBy sorts in ascending order and keeps ties stable, so the least recently updated
        /// match comes first and matches with equal times keep their input order.
        /// </summary>
        public override List<MatchVO> TransformInputData(List<MatchVO> input)
        {
            // Sorting
            return input.OrderBy(match => match.date_updated).ToList();
        }

        public override List<BattleCellInfo> TransformInputToOutputData(List<MatchVO> input)
        {
            List<BattleCellInfo> list = new List<BattleCellInfo>();
            foreach (MatchVO match in input)
            {
                BattleCellInfo battleCellInfo = new BattleCellInfo(BattleCellType.BattleCellDefault);
                battleCellInfo.yourPoints = matchService.YourPoints(match);
                battleCellInfo.opponentPoints = matchService.OpponentPoints(match);
                battleCellInfo.dateUpdated = match.date_updated;
                battleCellInfo.opponent = matchService.Opponent(match);
                battleCellInfo.turnsLeftString = matchService.TurnsLeftString(match);
                battleCellInfo.matchId = match.match_id;
                // The value is the match's nudge timer minus the current server time. For example,
                // a timer of 1000 with a server time of 940 gives 60, and a timer already in the
                // past gives a negative number.
                battleCellInfo.nudgeTimeLeft = match.nudge_timer - serverTimerService.GetServerTimeSinceEpoch();
                battleCellInfo.isCompleted = matchService.IsMatchCompleted(match);
                list.Add(battleCellInfo);
            }
            return list;
        }
    }
}
