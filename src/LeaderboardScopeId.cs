/*
 * Named leaderboard scopes. Each constructed scope registers itself by id in a static table that
 * GetById searches.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class LeaderboardScopeId {
		public static LeaderboardScopeId DEFAULT = new LeaderboardScopeId("default");
		public static LeaderboardScopeId FRIENDS = new LeaderboardScopeId("friends");
		public static LeaderboardScopeId MY_RANK = new LeaderboardScopeId("myrank");

		public LeaderboardScopeId(string id) {
			if (idDict == null)
				idDict = new Dictionary<string, LeaderboardScopeId>();

			this.id = id;
		}

		private static Dictionary<string, LeaderboardScopeId> idDict;

		private string _id;
		public string id {
			get { return _id; }
			// Setting id registers the scope, and an id that is already registered throws, as
			// Dictionary.Add does.
			set { _id = value; idDict.Add(value, this); }
		}

		public static LeaderboardScopeId GetById(string id) {
			LeaderboardScopeId scope = null;
			// An unknown id leaves scope null, so the method returns null.
			idDict.TryGetValue(id, out scope);
			return scope;
		}
	}
}
