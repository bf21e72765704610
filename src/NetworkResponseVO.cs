/*
 * Base for server responses with the common envelope fields, plus checks that compare ack,
 * return_code or return_info against fixed strings. Both IsFail and IsSuccess are false when ack
 * is null or holds any other value.
 */
namespace RalveZa
{
	public abstract class NetworkResponseVO
	{
		public const string CONNECTION_ERROR = "Failed to connect.";
		public const string PARSING_ERROR = "Failed to parse";
		public const string FAIL = "fail";
		public const string SUCCESS = "success";

		public string request;
		public string ack;
		public string txn;
		public string reflect;
		public string return_code;
		public string return_info;
        public string method;
        public string error;
        
        public bool IsFail() {
			return ack == FAIL;
		}

		public bool IsSuccess() {
			return ack == SUCCESS;
		}

		public bool IsInvalidSession() {
			return return_code == "invalid_session";
		}

		/// <summary>
		/// The parsing and connection checks look at return_info, not return_code, so they match
		/// only when those exact messages were written into it.
		/// </summary>
		public bool IsParsingError() {
			return return_info == PARSING_ERROR;
		}

		public bool IsAppRequiresUpdate() {
			return return_code == "app_update_required";
		}

		public bool IsExpiredSession() {
			return return_code == "expired_session";
		}

		public bool IsConnectionError() {
			return return_info == CONNECTION_ERROR;
		}
	}
}
