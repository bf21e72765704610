// Stand-in for BestHTTP's HTTPResponse (namespace BestHTTP): the status and body of a finished request.
using System.Text;

namespace BestHTTP
{
	public class HTTPResponse
	{
		private string dataAsText;

		internal HTTPResponse(int statusCode, string message, byte[] data)
		{
			StatusCode = statusCode;
			Message = message;
			Data = data ?? new byte[0];
		}

		public int StatusCode { get; private set; }

		/// <summary>The reason phrase of the status line.</summary>
		public string Message { get; private set; }

		/// <summary>A 2xx status, or 304.</summary>
		public bool IsSuccess
		{
			get { return (StatusCode >= 200 && StatusCode < 300) || StatusCode == 304; }
		}

		public byte[] Data { get; private set; }

		/// <summary>The body read as UTF-8.</summary>
		public string DataAsText
		{
			get
			{
				if (dataAsText == null)
				{
					dataAsText = Encoding.UTF8.GetString(Data);
				}
				return dataAsText;
			}
		}
	}
}
