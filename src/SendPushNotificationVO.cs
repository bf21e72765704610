/*
 * Request body for the "pns" call, carrying one match id unescaped. It needs a session token and
 * answers with SendPushNotificationResponseVO.
 */
namespace RalveZa {
	public class SendPushNotificationVO : NetworkRequestVO<SendPushNotificationResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "pns"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }
		
		public string match_id;

		public SendPushNotificationVO(string matchId) {
			this.match_id = matchId;
		}
	}
}
