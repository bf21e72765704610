/*
 * Builds URLs from string pieces. It appends parameters after '?' or '&', inserts a path before
 * any query string, and adds a timestamp parameter named cb through UrlParameters.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
	public static class UrlUtil
	{
		public static string AppendParametersToUrl(string url, UrlParameters parameters)
		{
			string parameterString = string.Empty;
			foreach (KeyValuePair<string, string> pair in parameters.parameters)
			{
				// The first separator is '?' unless the URL already has one, so "u?x=1" plus {c:2}
				// gives "u?x=1&c=2".
				parameterString += parameterString == string.Empty ? url.IndexOf("?") > -1 ? "&" : "?" : "&";
				parameterString += pair.Key + "=" + pair.Value;
			}
			return url + parameterString;
		}

		public static string AppendPathToUrl(string url, string path)
		{
			if (string.IsNullOrEmpty(path))
			{
				return url;
			}

			// The query is split off so the path lands before it: "h/api?k=v" plus "/users" gives
			// "h/api/users?k=v". Only one leading slash of path is removed.
			string[] urlSplit = url.Split(new char[1] { '?' }, 2);
			url = urlSplit[0];
			url += url.LastIndexOf('/') != url.Length - 1 ? "/" : string.Empty;
			path = path.IndexOf('/') == 0 ? path.Substring(1) : path;
			string queryString = urlSplit.Length == 2 ? "?" + urlSplit[1] : string.Empty;
			return url + path + queryString;
		}

		public static string AppendCacheBusterToUrl(string url)
		{
			UrlParameters parameters = new UrlParameters();
			string timeStamp = DateTimeUtil.GetSecondsSinceEpoch().ToString();
			parameters.AddParameter("cb", timeStamp);
			string finalUrl = AppendParametersToUrl(url, parameters);
			return finalUrl;
		}
	}
}
