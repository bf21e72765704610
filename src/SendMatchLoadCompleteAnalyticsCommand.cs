/*
 * Sends a match-load analytics record fixed to the COMPLETE state through the Turbo filter; no
 * state is injected.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SendMatchLoadCompleteAnalyticsCommand : Command
	{

		[Inject]
		public IAnalyticsService analyticsService {get;set;}

		public override void Execute()
		{
			MatchLoadAnalyticsRecord record = new MatchLoadAnalyticsRecord(MatchLoadAnalyticsState.COMPLETE);
			analyticsService.SendRecord(record, EAnalyticsRecordFilter.Turbo, true);
		}
	}
}
