/*
 * Builds a match-load analytics record from the injected load state and sends it through the Turbo
 * filter.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SendMatchLoadAnalyticsCommand : Command
	{
		[Inject]
		public IAnalyticsService analyticsService { get; set; }

		[Inject]
		public MatchLoadAnalyticsState state { get; set; }

		public override void Execute()
		{
			MatchLoadAnalyticsRecord record = new MatchLoadAnalyticsRecord(state);
			analyticsService.SendRecord(record, EAnalyticsRecordFilter.Turbo, true);
		}
	}
}
