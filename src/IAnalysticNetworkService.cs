namespace RalveZa
{
	/** <summary>Provides a common interface that works with third-party analytics plugins.</summary> */
	public interface IAnalysticNetworkService
	{
		/** <summary>Send a record to the analytics network.</summary> */
		void SendRecord(AnalyticsRecord analyticsRecord, bool forceSend);
	}
}
