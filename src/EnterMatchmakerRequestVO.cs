/*
 * Request body for "entermatchmaker", which places the player in the named match queue and needs a
 * session token. The reply is a MatchmakerResponseVO with the queue and a matchmaker transaction
 * id.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa {
	public class EnterMatchmakerRequestVO : NetworkRequestVO<MatchmakerResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "entermatchmaker"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public string match_queue;
		public string opponent_id;
		public new Dictionary<string, string> metadata;

		public EnterMatchmakerRequestVO(MatchType matchType, string matchQueue, string opponentId, Dictionary<string, string> metadata) {
			this.match_queue = Escape(matchQueue);
			this.metadata = metadata;
			this.opponent_id = opponentId;

			// Uses the same opponent rule as CreateMatchRequestVO. PVP keeps the given id unless a
			// forced one is set, PNP becomes "Player 2", and anything else becomes "CPU".
			if (matchType.id == MatchType.PVP.id) {
				if (!string.IsNullOrEmpty(GameProperties.forcedPvpOpponentId)) {
					Logger.Warn("Hardcoding pvp opponent id : " + GameProperties.forcedPvpOpponentId);
					this.opponent_id = GameProperties.forcedPvpOpponentId;
				}
			} else if (matchType.id == MatchType.PNP.id) {
				this.opponent_id = "Player 2";
			} else {
				this.opponent_id = "CPU";
			}

			this.opponent_id = Escape(opponent_id);
		}
	}
}
