/*
 * Asks "getplayerprofile" for another player's profile by user id, sent unescaped as
 * target_turbo_user_id. The answer is a GetPlayerProfileResponseVO.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class GetPlayerProfileRequestVO : NetworkRequestVO<GetPlayerProfileResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "getplayerprofile"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public string target_turbo_user_id;

		public GetPlayerProfileRequestVO(string userId) {
			this.target_turbo_user_id = userId;
		}
	}
}
