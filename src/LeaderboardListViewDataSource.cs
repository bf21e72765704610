/*
 * Turns rank and score pairs into leaderboard cells and flags the row that belongs to the current
 * user. It reuses cell views already in the list and only instantiates new ones for rows beyond
 * them, so the list can be refreshed in place.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{ 
    public class LeaderboardListViewDataSource : DefaultListViewDataSource<KeyValuePair<int, ScoreVO>, LeaderboardScoreCellInfo, LeaderboardScoreCellView>
    {
        [Inject]
        public IUserModel userModel { get; set; }

        public override List<LeaderboardScoreCellInfo> TransformInputToOutputData(List<KeyValuePair<int, ScoreVO>> input)
        {
            var outputData = new List<LeaderboardScoreCellInfo>();
            if (input != null)
            {
                foreach (var item in input)
                {
                    var score = item.Value;
                    // For example, a key of 0 becomes rank 1 and a key of 9 becomes rank 10.
                    var rank = item.Key + 1; //rank starts at 0
                    var cellInfo = new LeaderboardScoreCellInfo(score, rank);
                    cellInfo.isCurrentUser = score.turbo_user_id == userModel.id;
                    outputData.Add(cellInfo);
                }
            }

            return outputData;
        }

        /// <summary>
        /// Unlike the base method, this does not clear _viewList, so ViewForIndex can find and
        /// reinitialize the cells built on an earlier pass.
        /// </summary>
        public override void ConfigureList(GameObject parent)
        {
            for (int i = 0; i < GetOutputData().Count; i++)
            {
                ViewForIndex(i, parent);
            }
        }

        /// <summary>
        /// When a view already exists at this index it is reinitialized with the new row and
        /// returned. Otherwise the base method creates and registers a new view.
        /// </summary>
        public override LeaderboardScoreCellView ViewForIndex(int index, GameObject parent)
        {
            if (_viewList != null && 
                _viewList.Count > index && 
                _viewList[index] != null)
            {
                _viewList[index].Init(_outputData[index]);
                return _viewList[index];
            }

            return base.ViewForIndex(index, parent);
        }
    }
}
