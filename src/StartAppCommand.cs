/*
 * Sends a generic session analytics record through the Adjust and Chartboost filter, using a
 * static helper rather than the injected service.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;

namespace RalveZa
{
	public class StartAppCommand : Command
	{
		[Inject]
		public IAnalyticsService analyticsService {get;set;}

		public override void Execute()
		{
			GenericAnalyticsRecord.CreateAndSend(EGenericAnalyticsRecordType.session, EAnalyticsRecordFilter.AdjustChartboost, false);
		}
	}
}
