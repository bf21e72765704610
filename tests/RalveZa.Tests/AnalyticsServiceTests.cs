using System.Collections.Generic;
using strange.extensions.injector.impl;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class AnalyticsServiceTests
	{
		/// <summary>
		/// Keeps only each record's record_id and ignores forceSend, so tests compare ids in
		/// arrival order.
		/// </summary>
		class RecordingNetworkService : IAnalysticNetworkService
		{
			public readonly List<string> received = new List<string>();

			public void SendRecord(AnalyticsRecord analyticsRecord, bool forceSend)
			{
				received.Add(analyticsRecord.record_id);
			}
		}

		RecordingNetworkService turbo = new RecordingNetworkService();
		RecordingNetworkService adjust = new RecordingNetworkService();
		RecordingNetworkService chartboost = new RecordingNetworkService();

		/// <summary>Binds the three networks by name, as MainContextBinder does, and the service added to an object.</summary>
		InjectionBinder BindNetworks(AnalyticsService service)
		{
			InjectionBinder binder = new InjectionBinder();
			binder.Bind<IAnalysticNetworkService>().ToValue(turbo).ToName(EAnalysticNetworkService.Turbo);
			binder.Bind<IAnalysticNetworkService>().ToValue(adjust).ToName(EAnalysticNetworkService.Adjust);
			binder.Bind<IAnalysticNetworkService>().ToValue(chartboost).ToName(EAnalysticNetworkService.Chartboost);
			binder.Bind<IAnalyticsService>().ToValue(service);
			return binder;
		}

		[Fact]
		public void ARecordGoesToTheEnabledNetworksItsFilterNames()
		{
			EngineLoop.Reset();
			AnalyticsService service = new GameObject("main").AddComponent<AnalyticsService>();
			IAnalyticsService analytics = BindNetworks(service).GetInstance<IAnalyticsService>();

			// Turbo goes to turbo only and AdjustChartboost to adjust and chartboost. After Adjust
			// is disabled, All reaches turbo and chartboost but not adjust.
			analytics.SendRecord(new ButtonClickAnalyticsRecord("play"), EAnalyticsRecordFilter.Turbo);
			analytics.SendRecord(new RevenueAnalyticsRecord("gems_small", "1.99", "USD"), EAnalyticsRecordFilter.AdjustChartboost);
			analytics.SetFilterEnabled(EAnalyticsRecordFilter.Adjust, false);
			analytics.SendRecord(new UIViewAnalyticsRecord("shop"), EAnalyticsRecordFilter.All);

			Assert.Equal(new[] { "button_click", "ui_view" }, turbo.received);
			Assert.Equal(new[] { "revenue" }, adjust.received);
			Assert.Equal(new[] { "revenue", "ui_view" }, chartboost.received);
		}

		[Fact]
		public void RecordsSentThroughInstanceBeforeInjectionGoOutOnceInjected()
		{
			EngineLoop.Reset();
			AnalyticsService service = new GameObject("main").AddComponent<AnalyticsService>();
			InjectionBinder binder = BindNetworks(service);

			// Instance already answers before injection, but the record is held: nothing reaches
			// turbo yet.
			AnalyticsService.Instance.SendRecord(new InstallAnalyticsRecord("organic", "none", "none"), EAnalyticsRecordFilter.Turbo, true);
			Assert.Empty(turbo.received);

			// Fetching the service from the binder injects it. Only then does the held record go
			// out, and only to turbo, as its filter says.
			binder.GetInstance<IAnalyticsService>();
			Assert.Equal(new[] { "install" }, turbo.received);
			Assert.Empty(adjust.received);
		}
	}
}
