/*
 * Request body for "getmatch". It takes a list of match ids, sends them as given under the key
 * match_id, and answers with a MatchResponseVO.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class GetMatchRequestVO : NetworkRequestVO<MatchResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "getmatch"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }
		
		public List<string> match_id;

		public GetMatchRequestVO(List<string> matchId) {
			this.match_id = matchId;
		}
	}
}
