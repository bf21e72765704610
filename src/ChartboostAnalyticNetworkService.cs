using UnityEngine;
using ChartboostSDK;

namespace RalveZa
{
	/// <summary>
	/// Hands analytics records to Chartboost: a revenue record as an in-app purchase, any other
	/// record as an event under its record id.
	/// </summary>
	public class ChartboostAnalyticNetworkService : MonoBehaviour, IAnalysticNetworkService
	{
		/// <summary>
		/// Chartboost keeps no queue here, so forceSend changes nothing.
		/// </summary>
		public void SendRecord(AnalyticsRecord analyticsRecord, bool forceSend)
		{
			if (analyticsRecord is RevenueAnalyticsRecord)
			{
				Chartboost.trackInAppPurchaseEvent(analyticsRecord.record_data["id"], analyticsRecord.record_data["price"], analyticsRecord.record_data["currency"]);
			}
			else
			{
				Chartboost.trackEvent(analyticsRecord.record_id, analyticsRecord.record_data);
			}
		}
	}
}
