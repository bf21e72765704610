/*
 * Sends one log text, tagged with a user id, to the server's log method. A session token is
 * attached when one exists, so the call can go out with or without one.
 */
namespace RalveZa
{
	public class ClientLogRequestVO : NetworkRequestVO<ClientLogResponseVO>
	{
		public string turbo_user_id;

		public string log;

		/// <summary>
		/// Both values pass through Escape before storage, so the fields hold the escaped form
		/// rather than the raw text.
		/// </summary>
		public ClientLogRequestVO(string turboUserId, string log)
		{
			turbo_user_id = Escape(turboUserId);
			this.log = Escape(log);
		}
		
		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "log"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.WhenAvailable; }
		}
		
		#endregion

	}

	public class ClientLogResponseVO : NetworkResponseVO
	{
		public string session_token;
		public string turbo_user_id;
		public string log;
	}
}
