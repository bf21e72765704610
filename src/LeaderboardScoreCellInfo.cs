/*
 * Leaderboard row data: the parameterless constructor marks an empty placeholder, and the
 * score-and-rank constructor marks a normal row; neither sets isCurrentUser.
 */
using System;

namespace RalveZa
{
	public class LeaderboardScoreCellInfo
	{
		public ScoreVO scoreVO;
		public int rank;
		public Boolean isCurrentUser;
		public LeaderboardScoreState scoreState;

		public LeaderboardScoreCellInfo()
		{
			scoreState = LeaderboardScoreState.LeaderboardScoreStateEmpty;
		}

		public LeaderboardScoreCellInfo(ScoreVO scoreVO, int rank)
		{
			this.scoreVO = scoreVO;
			this.rank = rank;
			this.scoreState = LeaderboardScoreState.LeaderboardScoreStateDefault;
		}
	}
}
