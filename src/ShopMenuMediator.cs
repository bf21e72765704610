using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Opens the shop's pages from its tabs and closes the modal. Each time the shop opens it
	/// starts on the featured page; callers that want another page (out of currency, a news item)
	/// call GoToCurrency or GoToBoost right after pushing it. The pages' own mediators fill in the
	/// offers, whose buy buttons dispatch PurchaseSignal.
	/// </summary>
	public class ShopMenuMediator : ListenerMediator
	{
		[Inject]
		public ShopMenuView view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IAudioService audioService { get; set; }

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(view.featuredTab.inputClickSignal, OnFeaturedTabClicked);
			RegisterListener(view.currencyTab.inputClickSignal, OnCurrencyTabClicked);
			RegisterListener(view.boostTab.inputClickSignal, OnBoostTabClicked);
			RegisterListener(view.gachaTab.inputClickSignal, OnGachaTabClicked);
			RegisterListener(view.closeButton.inputClickSignal, OnCloseClicked);
		}

		protected override void OnConfigReady()
		{
			base.OnConfigReady();

			view.GoToFeatured();
		}

		private void OnFeaturedTabClicked(InputDetectable input)
		{
			audioService.PlayDefaultButtonClickSound();
			view.GoToFeatured();
		}

		private void OnCurrencyTabClicked(InputDetectable input)
		{
			audioService.PlayDefaultButtonClickSound();
			view.GoToCurrency();
		}

		private void OnBoostTabClicked(InputDetectable input)
		{
			audioService.PlayDefaultButtonClickSound();
			view.GoToBoost();
		}

		private void OnGachaTabClicked(InputDetectable input)
		{
			audioService.PlayDefaultButtonClickSound();
			view.GoToGacha();
		}

		private void OnCloseClicked(InputDetectable input)
		{
			audioService.PlayDefaultButtonClickSound();
			navigationService.PopModalView();
		}
	}
}
