/*
 * Sends a crash analytics record only when GetErrorDetail returns text. GetErrorDetail returns an
 * empty string, so as written nothing is sent.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SendRecoveredCrashInfoCommand : Command
	{
		[Inject]
		public IAnalyticsService analyticsService {get;set;}

		public override void Execute()
		{
			string errorDetail = GetErrorDetail();
			// A null or empty detail means no record is sent.
			if(!string.IsNullOrEmpty(errorDetail))
			{
				CrashAnalyticsRecord record = new CrashAnalyticsRecord(errorDetail);
				analyticsService.SendRecord(record, EAnalyticsRecordFilter.Turbo, true);
				Retain();
			}
		}

		private string GetErrorDetail()
		{
			string result = string.Empty;

			return result;
		}
	}
}
