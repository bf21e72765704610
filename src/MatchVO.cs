using System.Collections.Generic;

namespace RalveZa
{
	public class MatchVO
	{
		
		#region OtherVariables

		public int 			update_sequence;			// supports optimistic protocol
		public string 		match_id;					// the match UUID

		public string		match_type; 				// pvp, pve or turngame
		public string       match_template_id;			// this is *not* match group id, its just the type of match
		public string 		match_settings;				// random UUID that maps to the match setting (e.g. 'Quick Battle')
		public string		map_id;						// random UUID that maps to the map we are in
		public string 		state; 						// started, finished
		public string 		current_turn_id; 			// the player; null if game is over
		public string 		winner_id;  				// otherwise 'none' or a 'player'
		public bool			is_surrender;				// was the game won via surrender? (or a regular defeat condition)
		public List<PlayerVO> players;					// all the players in the match
		public List<string>	chat_ids;					// IDs to chat messages for this match
		public string 		previous_snapshot; 			// 'blob' field
		public string		turn_actions;				// describes what happened in the previous snapshot
		public string 		final_snapshot;				// only set once the match has completed
		public Dictionary<string, int>		match_reward_currency;

		public Dictionary<string, string> 	metadata;				// Game Designer choose your own adventure metadata

		public int			turns;							// turns that have passed (this value sometimes is not set by the server, client use only)

		public long			date_updated;					// date of the last snapshot
		
		#endregion

		/// <summary>
		/// Nudge timer kept as a string inside metadata, so it travels with the match without its
		/// own protocol field.
		/// </summary>
		public long nudge_timer
		{
			get
			{
				if (metadata == null)
					return -1;
				// A key that is present but not a whole number makes long.Parse throw; a missing
				// key or missing metadata reads as -1.
				return metadata.ContainsKey(NUDGE_TIMER_META_KEY) ? long.Parse(metadata[NUDGE_TIMER_META_KEY]) : -1;
			}
			set
			{
				// Unlike the getter, the setter has no null check, so metadata must exist before a
				// nudge timer is written.
				metadata[NUDGE_TIMER_META_KEY] = value.ToString();
			}
		}

		static string NUDGE_TIMER_META_KEY = "nudge_timer";

		static string REWARD_TIME_LOCK_META_KEY = "daily_reward_time_lock";

		static string SKIRMISH_TIME_LOCK_META_KEY = "time_lock";

		/// <summary>
		/// Read-only lock time from metadata, -1 when there is no lock or no metadata.
		/// </summary>
		public long time_lock
		{
			get
			{
				if (metadata == null) return -1;

				// The daily reward lock takes precedence: when both keys are present, the skirmish
				// lock is never read.
				if (metadata.ContainsKey(REWARD_TIME_LOCK_META_KEY))
					return long.Parse(metadata[REWARD_TIME_LOCK_META_KEY]);

				if (metadata.ContainsKey(SKIRMISH_TIME_LOCK_META_KEY))
					return long.Parse(metadata[SKIRMISH_TIME_LOCK_META_KEY]);

				return -1;
			}
		}

		/// <summary>
		/// Removes only the skirmish lock, so a daily reward lock still shows through time_lock
		/// after this call. Throws if metadata is null.
		/// </summary>
		public void Unlock()
		{
			metadata.Remove(SKIRMISH_TIME_LOCK_META_KEY);
		}


		/// <summary>
		/// Snapshots and settings are logged as hash codes, which keeps log lines short but only
		/// lets two logs be compared by equality.
		/// </summary>
		public override string ToString()
		{
			return string.Format("[{0}({1}|{2}|{3}),{4},({5}|{6})]",
			                     match_id, update_sequence, match_type, current_turn_id,
			                     match_settings == null ? "-" : match_settings.GetHashCode().ToString(),
			                     previous_snapshot == null ? "-" : previous_snapshot.GetHashCode().ToString(),
			                     final_snapshot == null ? "-" : final_snapshot.GetHashCode().ToString());
		}

	}
}
