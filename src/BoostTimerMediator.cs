using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Counts down the soft currency boost: the time left comes from the accelerator service (the
	/// longest running booster, against server time), read again every second and whenever the
	/// accelerators change.
	/// </summary>
	public class BoostTimerMediator : ListenerMediator
	{
		public const float REFRESH_INTERVAL = 1f;

		[Inject]
		public BoostTimerView view { get; set; }

		[Inject]
		public IAcceleratorService acceleratorService { get; set; }

		[Inject]
		public UpdateBoostTimerSignal updateBoostTimerSignal { get; set; }

		private float timeSinceRefresh;

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(updateBoostTimerSignal, RefreshTimer);
		}

		protected override void OnConfigReady()
		{
			base.OnConfigReady();

			RefreshTimer();
		}

		protected void Update()
		{
			timeSinceRefresh += Time.deltaTime;
			if (timeSinceRefresh >= REFRESH_INTERVAL)
			{
				RefreshTimer();
			}
		}

		/// <summary>
		/// The service drops expired boosters as it answers, so a finished boost reads zero and
		/// hides the timer.
		/// </summary>
		public void RefreshTimer()
		{
			timeSinceRefresh = 0f;
			view.SetTimeLeft(acceleratorService.GetLongestTimeLeft(EAcceleratorType.SoftCurrency));
		}
	}
}
