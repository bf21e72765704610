/*
 * Flags and the access token shared across the Facebook authentication states.
 */
namespace RalveZa
{
	public class FacebookAuthBlackboard
	{
		public bool initialized;
		public bool loginAttempted;
		public string accessToken;
		public bool deleteAccessToken;
	}
}
