// Plain stand-in for the Adjust SDK's Adjust component (global namespace): analytics are not sent anywhere; each call writes one line to the log, and no response ever comes back to the response delegate.
using System;
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

public class Adjust : MonoBehaviour
{
	private static Action<ResponseData> responseDelegate;

	public static void appDidLaunch(string appToken, AdjustUtil.AdjustEnvironment environment, AdjustUtil.LogLevel logLevel, bool eventBuffering)
	{
		Debug.Log("Adjust.appDidLaunch (" + environment + ", " + logLevel + "): plain stand-in, nothing is sent");
	}

	public static void trackEvent(string eventToken, Dictionary<string, string> parameters)
	{
		Debug.Log("Adjust.trackEvent " + eventToken + Describe(parameters) + ": not sent");
	}

	public static void trackRevenue(double cents, string eventToken, Dictionary<string, string> parameters)
	{
		Debug.Log("Adjust.trackRevenue " + eventToken + " " + cents + Describe(parameters) + ": not sent");
	}

	/// <summary>Keeps the delegate; it is never called, since nothing answers here.</summary>
	public static void setResponseDelegate(Action<ResponseData> responseDelegate, string sceneName)
	{
		Adjust.responseDelegate = responseDelegate;
	}

	private static string Describe(Dictionary<string, string> parameters)
	{
		if (parameters == null || parameters.Count == 0)
		{
			return string.Empty;
		}
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> pair in parameters)
		{
			pairs.Add(pair.Key + "=" + pair.Value);
		}
		return " {" + string.Join(", ", pairs) + "}";
	}
}
