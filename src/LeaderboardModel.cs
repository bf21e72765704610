/*
 * Holds one page of leaderboard scores keyed by absolute rank index, starting from offsetIndex,
 * and tells whether the page reaches either end of the board. The constructor also notes whether
 * the given user id appears in the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa
{
	public class LeaderboardModel
	{
		public int							    offsetIndex;

		public int							    totalSize;

		public LeaderboardType		            leaderboardType;

		public bool							    hasRequest;

		public bool								containsUser;

		private string						    userId;

		public Dictionary<int, ScoreVO>		    scoresDictionary	= new Dictionary<int, ScoreVO>();

		public LeaderboardModel(List<ScoreVO> scores, string userId, int offsetIndex = 0, int totalSize = 10, LeaderboardType leaderboardType = LeaderboardType.LEADERBOARD_GLOBAL)
		{
			this.offsetIndex	= offsetIndex;
			this.totalSize		= totalSize;
			this.leaderboardType = leaderboardType;
			this.containsUser	= false;

			// Null scores leave scoresDictionary null, so scores returns null and
			// IsUpperBoundReached returns true.
			if (scores == null)
			{
				scoresDictionary = null;
				return;
			}

			int localScoreIdStep = 0;

			foreach (ScoreVO score in scores)
			{
				if (string.Equals(score.turbo_user_id, userId))
				{
					containsUser = true;
				}

				// Example: offsetIndex 20 with three scores gives keys 20, 21 and 22.
				scoresDictionary.Add(offsetIndex + localScoreIdStep, score);
				localScoreIdStep ++;
			}
		}

		public List<KeyValuePair<int, ScoreVO>> scores
		{
			get
			{
				return scoresDictionary == null? null : scoresDictionary.OrderBy(score => score.Key).ToList();
			}
		}

		public bool IsLowerBoundReached()
		{
			return offsetIndex == 0;
		}

		public bool IsUpperBoundReached()
		{
			// With totalSize 10, the page is at the end once it holds key 9.
			return scoresDictionary == null || scoresDictionary.ContainsKey(totalSize - 1);
		}

		/// <summary>
		/// Global and alliance boards get no scope unless my-rank is asked for, friends boards
		/// always include the friends scope, and other types give null.
		/// </summary>
		public static List<string> ScopeForLeaderboardType(LeaderboardType leaderboardType, bool includeMyRank = false)
		{
			switch(leaderboardType)
			{
			case LeaderboardType.LEADERBOARD_GLOBAL:
			case LeaderboardType.LEADERBOARD_ALLIANCE:
				return includeMyRank? new List<string> { LeaderboardScopeId.MY_RANK.id } : null;

			case LeaderboardType.LEADERBOARD_FRIENDS:
				return includeMyRank? new List<string> { LeaderboardScopeId.FRIENDS.id, LeaderboardScopeId.MY_RANK.id } : new List<string> { LeaderboardScopeId.FRIENDS.id };
			}

			return null;
		}

		//debug
		private List<ScoreVO> GenerateTestModel()
		{
			List<ScoreVO> generatedScoreModels = new List<ScoreVO>();
			for (int i = 0; i < 100; i ++)
			{
				ScoreVO score = new ScoreVO();
				score.DummyScore("dummy_"+i, "dummy_"+i, i);
				generatedScoreModels.Add(score);
			}
			return generatedScoreModels;
		}
	}
}
