/*
 * OnEnable registers the response callback and sets sessionEventToken; until it runs, session
 * records would be sent under an empty token. Revenue records are tracked as revenue, and all
 * others as events named by record_id.
 */
using System.Collections.Generic;
using UnityEngine;
using com.adjust.sdk;

namespace RalveZa
{
	/// <summary>
	/// Forwards analytics records to Adjust. Session records send an extra event under sessionEventToken
	/// first.
	/// </summary>
	public class AdjustAnalyticNetworkService : MonoBehaviour, IAnalysticNetworkService
	{
		private string sessionEventToken = string.Empty;
		
		void OnEnable()
		{
			Adjust.setResponseDelegate(AdjustCallback, gameObject.name);
			sessionEventToken = "ADJUST_SESSION_EVENT_TOKEN";
		}

		private void AdjustCallback(ResponseData responseData)
		{
		}

		public void SendRecord(AnalyticsRecord analyticsRecord, bool forceSend)
		{
			if(analyticsRecord is RevenueAnalyticsRecord)
			{		
	            // The price text is parsed with the current culture's currency rules and
	            // multiplied by 100, so "4.99" becomes about 499.
	            double price = double.Parse(analyticsRecord.record_data["price"], System.Globalization.NumberStyles.Currency) * 100.0f;

		        Adjust.trackRevenue(price, analyticsRecord.record_id, analyticsRecord.record_data);
	        }
	        else if(analyticsRecord is GenericAnalyticsRecord && analyticsRecord.record_id == "session")
			{
				var newData = new Dictionary<string, string>();
				newData.Add("client_device_id", SkuInfoUtil.GetDeviceId());
		    	Adjust.trackEvent(sessionEventToken, newData);
		    	Adjust.trackEvent(analyticsRecord.record_id, analyticsRecord.record_data);
	        }
	        else
			{
		    	Adjust.trackEvent(analyticsRecord.record_id, analyticsRecord.record_data);
	        }
		}
	}
}
