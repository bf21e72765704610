/*
 * Login inputs and the server response, shared across the Turbo authentication states.
 */
namespace RalveZa
{
	public class TurboAuthBlackboard
	{
		public TurboAuthProvider provider;
		public bool autocreateAccount;
		public bool associateProvider;
		public LoginResponseVO responseVO;
		public bool deleteSessionToken;
	}
}
