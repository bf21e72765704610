/*
 * Builds match-load analytics records whose id is "match_load_" plus a state id, for example
 * "match_load_init". States register themselves by id in a static dictionary that getById reads;
 * getById logs an error and returns null for an unknown id.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class MatchLoadAnalyticsRecord : AnalyticsRecord
	{
		public MatchLoadAnalyticsRecord(MatchLoadAnalyticsState state)
		{
			Init();
			record_id = "match_load_" + state.id;
		}
	}

	public class MatchLoadAnalyticsState
	{
		public static readonly MatchLoadAnalyticsState INIT                      = new MatchLoadAnalyticsState("init");
		public static readonly MatchLoadAnalyticsState COMPLETE                  = new MatchLoadAnalyticsState("complete");
		
		public string id
		{
			get { return _id; }
			set
			{
				_id = value;
				idDict.Add(value, this);
			}
		}
		
		private string _id;
		
		private static Dictionary<string, MatchLoadAnalyticsState> idDict;
		
		public MatchLoadAnalyticsState(string id)
		{
			// Created on first construction, because INIT and COMPLETE are built before any
			// initializer on this later field would run.
			if (idDict == null)
				idDict = new Dictionary<string, MatchLoadAnalyticsState>();
			
			this.id = id;
		}
		
		public static MatchLoadAnalyticsState getById(string id)
		{
			MatchLoadAnalyticsState result = null;
			if (!idDict.TryGetValue(id, out result))
			{
				Logger.Error(string.Format("Could not find state with ID '{0}'", id));
			}
			return result;
		}
	}
}
