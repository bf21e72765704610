/*
 * Declares the leaderboard callback, which passes a model and a success flag, plus score-state and
 * leaderboard-type enums.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa
{
    public delegate void LeaderboardRetrievedHandler(LeaderboardModel model, bool success);
    public enum LeaderboardScoreState
        {
        LeaderboardScoreStateEmpty = 0,
        LeaderboardScoreStateDefault
    }

    public enum LeaderboardType
    {
        /// <summary>
        /// Explicitly zero, so a default LeaderboardType value is LEADERBOARD_CLEAR.
        /// </summary>
        LEADERBOARD_CLEAR = 0,
        LEADERBOARD_GLOBAL,
        LEADERBOARD_FRIENDS,
        LEADERBOARD_ALLIANCE
    };
}
