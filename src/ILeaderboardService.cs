namespace RalveZa
{	/**
	* <summary>Service for interfacing with the leaderboard which retrieves result scores from the game.</summary */
	public interface ILeaderboardService
	{
		/** <summary>Gets leaderboards from the API.</summary> */
		void GetAllLeaderboards(LeaderboardRetrievedHandler onLeaderboardRetrieved);

		/** <summary>Gets a cached leaderboard.</summary> */
		LeaderboardModel GetCachedLeaderboard(LeaderboardType type);

		/** <summary>Gets the global leaderboard.</summary> */
		void GetGlobalLeaderboard(LeaderboardRetrievedHandler onLeaderboardRetrieved);
		
		/** <summary>Gets the score of the user's friends.</summary> */
		void GetFriendsLeaderboard(LeaderboardRetrievedHandler onLeaderboardRetrieved);

		/** <summary>Begins retrieval of initial scores in the leaderboard to show.</summary> */
		void GetInitialLeaderboardScores(LeaderboardType leaderboardType, LeaderboardRetrievedHandler onLeaderboardRetrieved);
		
		/** <summary>Continues the retrieival of scores in the leaderboard.</summary> */
		void GetAdditionalLeaderboardScores(LeaderboardType leaderboardType, LeaderboardRetrievedHandler onLeaderboardRetrieved, int count = 10, bool lowerRank = false, bool includeMyRank = false);

		/** <summary>Returns true if there's an outstanding request of a type.</summary> */
		bool OutstandingRequest(LeaderboardType type);
	}
}
