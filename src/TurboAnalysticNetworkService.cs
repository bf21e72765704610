using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Sends analytics records to the game server's "analytics" method. Records are queued and go
	/// out together, when the queue is full or SEND_INTERVAL seconds after the first one was
	/// queued; a forced record sends the whole queue at once.
	/// </summary>
	public class TurboAnalysticNetworkService : MonoBehaviour, IAnalysticNetworkService
	{
		/// <summary>
		/// Records held before the queue is sent without waiting for the interval.
		/// </summary>
		public const int MAX_QUEUED_RECORDS = 20;

		/// <summary>
		/// Seconds a queued record may wait before the queue is sent.
		/// </summary>
		public const float SEND_INTERVAL = 10f;

		[Inject]
		public INetworkService networkService { get; set; }

		private List<AnalyticsRecord> queuedRecords = new List<AnalyticsRecord>();

		/// <summary>
		/// Time.time at which the waiting queue is due; only meaningful while records wait.
		/// </summary>
		private float sendDueTime;

		public void SendRecord(AnalyticsRecord analyticsRecord, bool forceSend)
		{
			if (queuedRecords.Count == 0)
			{
				sendDueTime = Time.time + SEND_INTERVAL;
			}
			queuedRecords.Add(analyticsRecord);

			if (forceSend || queuedRecords.Count >= MAX_QUEUED_RECORDS)
			{
				SendQueuedRecords();
			}
		}

		void Update()
		{
			if (queuedRecords.Count > 0 && Time.time >= sendDueTime)
			{
				SendQueuedRecords();
			}
		}

		/// <summary>
		/// Posts every queued record in one request. The analytics call has no retry of its own: a
		/// failed post is logged and its records are dropped.
		/// </summary>
		private void SendQueuedRecords()
		{
			if (networkService == null)
			{
				// Not injected yet; the records wait for the next try.
				sendDueTime = Time.time + SEND_INTERVAL;
				return;
			}

			SendAnalyticsRequestVO requestVO = new SendAnalyticsRequestVO();
			requestVO.records = queuedRecords;
			requestVO.priority = NetworkRequestPriority.BACKGROUND;
			requestVO.onFailure = (SendAnalyticsResponseVO responseVO) =>
			{
				Logger.Warn("TurboAnalysticNetworkService : " + requestVO.records.Count + " records not sent: " + responseVO.return_info + " " + responseVO.error);
			};
			queuedRecords = new List<AnalyticsRecord>();

			networkService.ExecuteRequest(requestVO);
		}
	}
}
