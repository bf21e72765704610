// Plain stand-in for the Chartboost SDK's Chartboost component (ChartboostSDK): ads are not rebuilt; the component the game adds does nothing, and the analytics calls handed to it are logged, nothing is sent.
using System.Collections.Generic;
using UnityEngine;

namespace ChartboostSDK
{
	public class Chartboost : MonoBehaviour
	{
		/// <summary>A purchase made with real money; the price is the store's text.</summary>
		public static void trackInAppPurchaseEvent(string productId, string price, string currencyCode)
		{
			Debug.Log("Chartboost.trackInAppPurchaseEvent " + productId + " " + price + " " + currencyCode + ": not sent");
		}

		/// <summary>Any other event the game reports, with its data.</summary>
		public static void trackEvent(string eventName, Dictionary<string, string> parameters)
		{
			Debug.Log("Chartboost.trackEvent " + eventName + " (" + (parameters == null ? 0 : parameters.Count) + " values): not sent");
		}
	}
}
