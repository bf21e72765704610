/*
 * Request body for "grantxp", asking the server to add the given amount of experience. It needs a
 * session token.
 */
namespace RalveZa {
	public class GrantXPRequestVO : NetworkRequestVO<GrantXPResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "grantxp"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }

		public long amount;
		
		public GrantXPRequestVO(long amount) {
			this.amount = amount;
		}
	}
}
