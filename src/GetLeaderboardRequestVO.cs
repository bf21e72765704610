/*
 * Builds a leaderboard query whose scope list comes from LeaderboardModel for a leaderboard type,
 * with an optional offset and count. The reply carries the scores plus an offset index and total
 * size, so callers can page through results.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Leaderboard response VO.
	/// </summary>
	public class GetLeaderboardResponseVO : NetworkResponseVO {
		public List<ScoreVO> scores;
		
		public int offset_index;
		public int total_size;
		
	}

	/// <summary>
	/// Retrieve leaderboard request VO.
	/// </summary>
	public class GetLeaderboardRequestVO : NetworkRequestVO<GetLeaderboardResponseVO>
	{
		public const int DEFAULT_LEADERBOARD_COUNT = 0;                    // default to the whole list.
        const int DEFAULT_OFFSET_INDEX = 0;

		public List<string> scope;
		/// <summary>
		/// Every instance starts with the default scope id here, and no constructor changes it.
		/// </summary>
		public string leaderboard_id = LeaderboardScopeId.DEFAULT.id;
		public int offset_index;
		public int count;

		public GetLeaderboardRequestVO() {}
		/// <summary>
		/// This overload leaves count at zero, so it asks for the full list from offset zero.
		/// </summary>
		public GetLeaderboardRequestVO(LeaderboardType leaderboardType, bool includeMyRank)
		{
		    scope = LeaderboardModel.ScopeForLeaderboardType(leaderboardType, includeMyRank);
		    offset_index = DEFAULT_OFFSET_INDEX;
		}

        /// <summary>
        /// Example: offsetIndex 20 and count 10 are sent as offset_index 20 and count 10. Omitted
        /// arguments fall back to offset 0 and count 0.
        /// </summary>
        public GetLeaderboardRequestVO(LeaderboardType leaderboardType, int offsetIndex = DEFAULT_OFFSET_INDEX, int count = DEFAULT_LEADERBOARD_COUNT, bool includeMyRank = false)
        {
            scope = LeaderboardModel.ScopeForLeaderboardType(leaderboardType, includeMyRank);
            this.count = count;
            this.offset_index = offsetIndex;
        }

        #region implemented abstract members of NetworkRequestVO
        
        public override int version 
        {
			get { return 1; }
		}

        public override string method 
        {
			get { return "getleaderboard"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
        #endregion
    }
}
