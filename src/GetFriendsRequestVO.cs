/*
 * Calls the server's getfriends method for a list of FriendVO entries. The request carries no
 * fields and always needs a session token.
 */
namespace RalveZa
{
	public class GetFriendsResponseVO : NetworkResponseVO
	{
		public System.Collections.Generic.List<FriendVO> friends;
	}
	
	public class GetFriendsRequestVO : NetworkRequestVO<GetFriendsResponseVO>
	{
		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "getfriends"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion
	}
}
