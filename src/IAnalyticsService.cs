namespace RalveZa
{
	/** <summary>Service to send data reports for analytics tracking.</summary> */
	public interface IAnalyticsService
	{
		/** <summary>Enable or disable an analytics service network.</summary> */
		void SetFilterEnabled(EAnalyticsRecordFilter filter, bool enabled);
		/**
		 * <summary>Attempts to send a record.</summary> 
		 * <param name="analyticsRecord">the record to send.</param>
		 * <param name="filter">the network service to target.</param>
		 * <param name="forceSend">bypasses queueing behavior of the network services when true.</param>
		 */
		void SendRecord(AnalyticsRecord analyticsRecord, EAnalyticsRecordFilter filter, bool forceSend = false);
	}
}
