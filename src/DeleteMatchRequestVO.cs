/*
 * Request body for the "deletematch" call, sent with a session token. It carries only the match
 * id, passed through Escape.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class DeleteMatchRequestVO : NetworkRequestVO<MatchResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "deletematch"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }
		
		public string match_id;

		public DeleteMatchRequestVO(string matchId) {
			this.match_id = Escape(matchId);
		}
	}
}
