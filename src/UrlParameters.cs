/*
 * Holds query parameters as key/value pairs with their values kept percent-escaped. Decode stores
 * already-encoded pairs as they stand, while AddParameter escapes its value first. ToString joins
 * the stored pairs back into a query string. The two form builders unescape each value before
 * adding it as a field.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using BestHTTP.Forms;

namespace RalveZa
{
	public class UrlParameters
	{
		// instance properties

		private Dictionary<string, string> _parameters;
		public Dictionary<string, string> parameters
		{
			get
			{
				return _parameters;
			}
		}

		// constructor

		public UrlParameters(string source)
		{
			_parameters = new Dictionary<string, string>();
			Decode(source);
		}

		public UrlParameters() : this(null)
		{

		}

		// public methods

		public void Decode(string source)
		{
			// Null or empty input leaves the dictionary empty, which the parameterless constructor
			// relies on.
			if (string.IsNullOrEmpty(source))
			{
				return;
			}

			string[] valuePairs = source.Split('&');

			foreach (var valuePair in valuePairs)
			{
				string[] m_valuePair = valuePair.Split('=');
				// Only pieces with exactly one '=' are kept, so "flag" and "a=1=2" are dropped; a
				// repeated key makes Add throw.
				if (m_valuePair.Length == 2)
				{
					_parameters.Add(m_valuePair[0], m_valuePair[1]);
				}
			}
		}

		public void AddParameter(string key, string value)
		{
			// The value is escaped here so ToString can emit it directly; a key that is already
			// present makes Add throw.
			_parameters.Add(key, Uri.EscapeDataString(value));
		}

		public bool RemoveParameter(string key)
		{
			return _parameters.Remove(key);
		}

		public override string ToString()
		{
			string val = string.Empty;
			foreach (KeyValuePair<string, string> pair in _parameters)
			{
				// Puts '&' before every pair except the first, so {a:1, b:2} gives "a=1&b=2", and
				// no pairs give an empty string.
				val += val == string.Empty ? string.Empty : "&";
				val += pair.Key + "=" + pair.Value;
			}
			return val;
		}

		public WWWForm ToWWWForm()
		{
			WWWForm form = new WWWForm();
			foreach (KeyValuePair<string, string> pair in _parameters)
			{
				form.AddField(pair.Key, Uri.UnescapeDataString(pair.Value));
			}
			return form;
		}

		public HTTPFormBase ToHTTPFormBase()
		{
			HTTPUrlEncodedForm form = new HTTPUrlEncodedForm();
			foreach (KeyValuePair<string, string> pair in _parameters)
			{
				form.AddField(pair.Key, Uri.UnescapeDataString(pair.Value));
			}
			return form;
		}
	}
}
