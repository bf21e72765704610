using System;
using System.Collections.Generic;

namespace RalveZa {
	/// <summary>
	/// A choice for serverState. Essentially an Enum
	/// </summary>
	public class MatchServerState {

		/// <summary>
		/// These static fields are declared before idDict and _all, but the constructor creates
		/// them lazily, so declaration order does not matter.
		/// </summary>
		public static MatchServerState NORESPONSE = new MatchServerState("noresponse");
		public static MatchServerState INITIATING = new MatchServerState("initiating");
		public static MatchServerState INPROGRESS = new MatchServerState("inprogress");
		public static MatchServerState COMPLETED_DECLINED = new MatchServerState("completed-declined");
		public static MatchServerState COMPLETED_VICTORY = new MatchServerState("completed-victory");
		public static MatchServerState COMPLETED_SURRENDER = new MatchServerState("completed-surrender");
		
		private static Dictionary<string, MatchServerState> idDict;
		private static List<MatchServerState> _all;
		private string _id;


		public MatchServerState(string id) {
			if (idDict == null) {
				idDict = new Dictionary<string, MatchServerState>();
			}

			if (_all == null) {
				_all = new List<MatchServerState>();
			}

			// Every constructed instance is added to all, including any made outside the fields
			// above.
			_all.Add(this);

			this.id = id;
		}


		public string id {
			get { return _id; }
			set {
				_id = value;
				idDict.Add(value, this);
			}
		}
		
		
		/// <summary>
		/// True when the match has ended
		/// </summary>
		public bool isComplete {
			get { return IsComplete( id ); }
		}


		/// <summary>
		/// Returns null for an unknown id. A null id throws from TryGetValue.
		/// </summary>
		public static MatchServerState GetById(string id) {
			MatchServerState val = null;
			idDict.TryGetValue(id, out val);
			return val; 
		}


		/// <summary>
		/// Returns all available states.
		/// </summary>
		public static List<MatchServerState> all {
			// Returns the live list, so callers can change the registry.
			get { return _all; }
		}

		/// <summary>
		/// True when the given state id is one of the completed states.
		/// </summary>
		public static bool IsComplete( string id ){
			// Matches only the three completed states; noresponse does not count as complete.
			return id == COMPLETED_DECLINED.id
				|| id == COMPLETED_SURRENDER.id
				|| id == COMPLETED_VICTORY.id;
		}
	}
}
