/*
 * Sends a support message with a title and details to the server's cs method, always with a
 * session token. The reply type adds no fields of its own.
 */
namespace RalveZa
{

	/// <summary>
	/// Send customer support request VO.
	/// </summary>
	public class SendCustomerSupportRequestVO : NetworkRequestVO<SendCustomerSupportResponseVO>
	{
		public string ticket_title;
		public string ticket_details;

		/// <summary>
		/// Title and details are set by the caller after construction and are not escaped.
		/// </summary>
		public SendCustomerSupportRequestVO() : base()
		{
		}

		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "cs"; }
		}
		
		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion

	}

	public class SendCustomerSupportResponseVO: NetworkResponseVO
	{
		public SendCustomerSupportResponseVO() : base()
		{
		}
	}
}
