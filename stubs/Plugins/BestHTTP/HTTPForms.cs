// Stand-in for BestHTTP's forms (namespace BestHTTP.Forms): fields collected by name and sent
// url-encoded as a request body.
using System;
using System.Collections.Generic;
using System.Text;

namespace BestHTTP.Forms
{
	public abstract class HTTPFormBase
	{
		protected readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

		public void AddField(string fieldName, string value)
		{
			fields.Add(new KeyValuePair<string, string>(fieldName, value));
		}

		public abstract string ContentType { get; }

		public abstract byte[] GetData();
	}

	public class HTTPUrlEncodedForm : HTTPFormBase
	{
		public override string ContentType
		{
			get { return "application/x-www-form-urlencoded"; }
		}

		public override byte[] GetData()
		{
			StringBuilder body = new StringBuilder();
			foreach (KeyValuePair<string, string> field in fields)
			{
				if (body.Length > 0)
					body.Append('&');
				body.Append(Uri.EscapeDataString(field.Key)).Append('=').Append(Uri.EscapeDataString(field.Value ?? ""));
			}
			return Encoding.UTF8.GetBytes(body.ToString());
		}
	}
}
