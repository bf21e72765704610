/*
 * Builds one app-load analytics record from the injected load state and sends it through the Turbo
 * filter.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class SendAppLoadAnalyticsCommand : Command
	{
		[Inject]
		public IAnalyticsService analyticsService { get; set; }

		[Inject]
		public AppLoadAnalyticsState state { get; set; }

		public override void Execute()
		{
			AppLoadAnalyticsRecord record = new AppLoadAnalyticsRecord(state);
			analyticsService.SendRecord(record, EAnalyticsRecordFilter.Turbo, true);
		}
	}
}
