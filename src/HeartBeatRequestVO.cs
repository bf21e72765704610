/*
 * A ping whose session-token requirement is EmptySession instead of Always.
 */
using Newtonsoft.Json;

namespace RalveZa {
	public class HeartBeatRequestVO : PingRequestVO {
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.EmptySession; } }
	}
}
