// A plain stand-in of the game's server: one client request as NetworkCall sends it (an url-encoded
// form with txn, version, reflect and data, data being the JSON of the request VO).
using System;
using System.Collections.Generic;
using System.Net;
using Newtonsoft.Json.Linq;

namespace RalveZa.StandIn
{
	/// <summary>
	/// The client escapes many string fields with Uri.EscapeDataString before serializing, so the
	/// readers here unescape every string they hand out.
	/// </summary>
	public class ServerRequest
	{
		public string txn;
		public string reflect;
		public string sessionToken;
		public JObject data;

		public static ServerRequest Parse(string method, string body)
		{
			ServerRequest request = new ServerRequest();
			Dictionary<string, string> form = new Dictionary<string, string>();
			foreach (string pair in (body ?? string.Empty).Split('&'))
			{
				if (pair.Length == 0)
				{
					continue;
				}
				int equals = pair.IndexOf('=');
				string key = WebUtility.UrlDecode(equals < 0 ? pair : pair.Substring(0, equals));
				form[key] = equals < 0 ? string.Empty : WebUtility.UrlDecode(pair.Substring(equals + 1));
			}

			form.TryGetValue("txn", out request.txn);
			string reflect;
			if (form.TryGetValue("reflect", out reflect) && reflect.Length > 0)
			{
				request.reflect = Uri.UnescapeDataString(reflect);
			}

			string data;
			request.data = form.TryGetValue("data", out data) && data.Length > 0 ? JObject.Parse(data) : new JObject();
			request.sessionToken = request.String("session_token");
			return request;
		}

		public static T Fail<T>(T response, string returnCode, string returnInfo) where T : NetworkResponseVO
		{
			response.ack = NetworkResponseVO.FAIL;
			response.return_code = returnCode;
			response.return_info = returnInfo;
			response.error = returnInfo;
			return response;
		}

		public string String(string name)
		{
			JToken token = data[name];
			if (token == null || token.Type == JTokenType.Null)
			{
				return null;
			}
			return Unescape(token.Type == JTokenType.String ? token.Value<string>() : token.ToString());
		}

		/// <summary>
		/// Absent lists read as empty.
		/// </summary>
		public List<string> Strings(string name)
		{
			List<string> values = new List<string>();
			JArray array = data[name] as JArray;
			if (array != null)
			{
				foreach (JToken token in array)
				{
					values.Add(Unescape(token.ToString()));
				}
			}
			return values;
		}

		/// <summary>
		/// Absent dictionaries read as empty; values are read as text.
		/// </summary>
		public Dictionary<string, string> Dictionary(string name)
		{
			Dictionary<string, string> values = new Dictionary<string, string>();
			JObject obj = data[name] as JObject;
			if (obj != null)
			{
				foreach (KeyValuePair<string, JToken> pair in obj)
				{
					values[Unescape(pair.Key)] = pair.Value.Type == JTokenType.Null ? null : Unescape(pair.Value.ToString());
				}
			}
			return values;
		}

		public long Long(string name)
		{
			JToken token = data[name];
			long value;
			return token != null && long.TryParse(token.ToString(), out value) ? value : 0;
		}

		public bool Bool(string name)
		{
			JToken token = data[name];
			return token != null && token.Type == JTokenType.Boolean && token.Value<bool>();
		}

		/// <summary>
		/// A field that holds game VOs (events, currency rewards) read into the game's own type.
		/// </summary>
		public T Object<T>(string name)
		{
			JToken token = data[name];
			return token == null || token.Type == JTokenType.Null ? default(T) : token.ToObject<T>();
		}

		private static string Unescape(string value)
		{
			try
			{
				return Uri.UnescapeDataString(value);
			}
			catch (Exception)
			{
				return value;
			}
		}
	}
}
