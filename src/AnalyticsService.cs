using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Hands each analytics record to the network services its filter names (Turbo, Adjust,
	/// Chartboost), less those switched off with SetFilterEnabled. The component on the main
	/// context view is also reachable as the static Instance, for the records that send themselves.
	/// </summary>
	public class AnalyticsService : MonoBehaviour, IAnalyticsService
	{
		/// <summary>
		/// The service added to the main context view; records created outside injection send
		/// through it.
		/// </summary>
		public static AnalyticsService Instance { get; private set; }

		[Inject(EAnalysticNetworkService.Turbo)]
		public IAnalysticNetworkService turboNetworkService { get; set; }

		[Inject(EAnalysticNetworkService.Adjust)]
		public IAnalysticNetworkService adjustNetworkService { get; set; }

		[Inject(EAnalysticNetworkService.Chartboost)]
		public IAnalysticNetworkService chartboostNetworkService { get; set; }

		/// <summary>
		/// The networks records may go to; every network starts enabled.
		/// </summary>
		private EAnalyticsRecordFilter enabledFilters = EAnalyticsRecordFilter.All;

		/// <summary>
		/// Records sent through Instance before the network services were injected; they go out
		/// in order once they are.
		/// </summary>
		private List<Action> pendingSends = new List<Action>();

		private bool networkServicesReady;

		void Awake()
		{
			Instance = this;
		}

		void OnDestroy()
		{
			if (Instance == this)
			{
				Instance = null;
			}
		}

		[PostConstruct]
		public void PostConstruct()
		{
			networkServicesReady = true;

			List<Action> held = pendingSends;
			pendingSends = new List<Action>();
			foreach (Action send in held)
			{
				send();
			}
		}

		public void SetFilterEnabled(EAnalyticsRecordFilter filter, bool enabled)
		{
			if (enabled)
			{
				enabledFilters |= filter;
			}
			else
			{
				enabledFilters &= ~filter;
			}
		}

		public void SendRecord(AnalyticsRecord analyticsRecord, EAnalyticsRecordFilter filter, bool forceSend)
		{
			if (analyticsRecord == null)
			{
				Logger.Warn("AnalyticsService : no record to send");
				return;
			}

			if (!networkServicesReady)
			{
				pendingSends.Add(() => Route(analyticsRecord, filter, forceSend));
				return;
			}

			Route(analyticsRecord, filter, forceSend);
		}

		/// <summary>
		/// Each flag of the filter that is also enabled sends the record to its network once.
		/// </summary>
		private void Route(AnalyticsRecord analyticsRecord, EAnalyticsRecordFilter filter, bool forceSend)
		{
			EAnalyticsRecordFilter targets = filter & enabledFilters;

			SendTo(turboNetworkService, EAnalyticsRecordFilter.Turbo, targets, analyticsRecord, forceSend);
			SendTo(adjustNetworkService, EAnalyticsRecordFilter.Adjust, targets, analyticsRecord, forceSend);
			SendTo(chartboostNetworkService, EAnalyticsRecordFilter.Chartboost, targets, analyticsRecord, forceSend);
		}

		private void SendTo(IAnalysticNetworkService networkService, EAnalyticsRecordFilter network, EAnalyticsRecordFilter targets, AnalyticsRecord analyticsRecord, bool forceSend)
		{
			if ((targets & network) == 0)
			{
				return;
			}

			if (networkService == null)
			{
				Logger.Warn("AnalyticsService : no " + network + " network service for record " + analyticsRecord.record_id);
				return;
			}

			networkService.SendRecord(analyticsRecord, forceSend);
		}
	}
}
