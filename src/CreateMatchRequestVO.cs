/*
 * Builds the body of a "creatematch" call, which needs a session token and answers with a
 * MatchResponseVO. The constructor fills the snake_case fields from the caller's arguments.
 */
using System.Collections.Generic;

using Newtonsoft.Json;

namespace RalveZa {
	public class CreateMatchRequestVO : NetworkRequestVO<MatchResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "creatematch"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public string match_type;
		public string map_id;
		public string opponent_id;
		public string match_settings;
		public string match_template_id;

		public new Dictionary<string, string> metadata;

		public CreateMatchRequestVO(MatchType matchType, string mapId, string opponentId, MatchSettingsVO matchSettings, Dictionary<string, string> metadata, string matchTemplateId = null) {
			this.match_type = Escape(matchType.id);
			this.map_id = Escape(mapId);
			this.opponent_id = opponentId;
			// Match settings travel as one JSON string rather than as a nested object.
			this.match_settings = JsonConvert.SerializeObject(matchSettings);
			this.metadata = metadata;
			this.match_template_id = Escape(matchTemplateId);

			// Only a PVP match keeps the caller's opponent, and only when no forced opponent id is
			// set. A PNP match gets "Player 2" and every other type gets "CPU".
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

			// Escape runs last, so whichever of the three values won is the one sent escaped.
			this.opponent_id = Escape(opponent_id);
		}
	}
}
