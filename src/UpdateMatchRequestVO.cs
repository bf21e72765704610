/*
 * Body of "updatematch", built in one of two ways: with a turn's snapshots, actions and next
 * player, or with a payment against the match.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace RalveZa {
	public class UpdateMatchRequestVO : NetworkRequestVO<MatchResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "updatematch"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }
		
		public string match_id;
		/// <summary>
		/// Neither constructor sets update_sequence, cmds or the two metadata maps, so they keep
		/// their defaults unless set after construction.
		/// </summary>
		public long update_sequence;
		public string previous_snapshot;
		public string turn_actions;
		public string final_snapshot;
		public string next_player_id;
		public string match_settings;
		
		public Dictionary<string,int> payment;
		public List<string> cmds;

		public new Dictionary<string, string> add_metadata;
		public new Dictionary<string, string> remove_metadata;

		/// <summary>
		/// Turn update. Match settings are sent as a JSON string only when given; otherwise the
		/// field stays null.
		/// </summary>
		public UpdateMatchRequestVO(string matchId, string previousSnapshot, string turnActions, string finalSnapshot, string nextPlayerId, MatchSettingsVO matchSettings = null) {
			this.match_id = matchId;
			this.previous_snapshot = previousSnapshot;
			this.turn_actions = turnActions;
			this.final_snapshot = finalSnapshot;
			this.next_player_id = nextPlayerId;

			if (matchSettings != null) {
				this.match_settings = JsonConvert.SerializeObject(matchSettings);
			}
		}

		/// <summary>
		/// Payment-only update; the turn fields stay null.
		/// </summary>
		public UpdateMatchRequestVO(string matchId, Dictionary<string, int> payment) {
			this.match_id = matchId;
			this.payment = payment;
		}
	}
}
