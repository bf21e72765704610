namespace RalveZa
{
	/// <summary>
	/// Sets the boost button up for a reward: the extra amount a running soft currency booster
	/// adds to it (the booster's modifier times the reward, as the reward service pays it), or,
	/// with no booster running, an offer that opens the shop.
	/// </summary>
	public class BoostRewardButtonMediator : ListenerMediator
	{
		[Inject]
		public BoostRewardButtonView view { get; set; }

		[Inject]
		public IAcceleratorService acceleratorService { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		public EBoosterRewardType rewardType { get; private set; }

		private bool rewardAlreadyBoosted;

		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			RegisterListener<InputDetectable>(view.inputDetectable.inputClickSignal, OnBoostClicked);
		}

		/// <summary>
		/// rewardAmount is the reward being shown; isBoosted says the reward already holds the
		/// boost (an end-of-match reward tagged as boosted), so the button only shows the booster
		/// as running; showAmount shows the amount at once instead of after the reveal.
		/// </summary>
		public void SetupBoostRewardButton(int rewardAmount, bool isBoosted, EBoosterRewardType type, bool showAmount)
		{
			rewardType = type;
			rewardAlreadyBoosted = isBoosted;

			bool boostActive = isBoosted || acceleratorService.IsActive(EAcceleratorType.SoftCurrency);
			int boostAmount = 0;
			if (boostActive && !isBoosted)
			{
				boostAmount = (int)(acceleratorService.GetModifier(EAcceleratorType.SoftCurrency) * rewardAmount) - rewardAmount;
			}

			view.Setup(boostAmount, boostActive);
			view.ShowAmount(showAmount);
		}

		/// <summary>
		/// Only an offer reacts: it opens the shop where boosters are sold.
		/// </summary>
		private void OnBoostClicked(InputDetectable inputDetectable)
		{
			if (view.isBoostActive || rewardAlreadyBoosted)
			{
				return;
			}
			navigationService.PushModalView(ViewId.SHOP);
		}
	}
}
