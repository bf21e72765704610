using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Sells gacha capsules and opens the bought ones. The page lists the "shop_gacha" offer with a
	/// buy button per price; a completed purchase that holds a gacha item sends the `gacha`
	/// request for it, and the items it returns go to the reveal. Once the capsule is pulled open
	/// the reveal calls HandleGacha, which hands the rewards to HandleGachaRewardsSignal and lists
	/// them in the rewards window.
	/// </summary>
	public class ShopGachaMediator : ListenerMediator
	{
		[Inject]
		public ShopGachaView view { get; set; }

		[Inject]
		public IProductService productService { get; set; }

		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public BuyButtonConfigSignal buyButtonConfigSignal { get; set; }

		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }

		[Inject]
		public HandleGachaRewardsSignal handleGachaRewardsSignal { get; set; }

		[Inject]
		public SetMultipleRewardsTitleSignal setMultipleRewardsTitleSignal { get; set; }

		[Inject]
		public ShowMultipleRewardsAddItemsSignal showMultipleRewardsAddItemsSignal { get; set; }

		private ProductEntryVO currentOffer;

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			// Kept for the mediator's life: the page is switched off while the reveal is up, and
			// the purchase can finish then.
			RegisterListener<List<ItemVO>, bool>(purchaseCompleteSignal, OnPurchaseComplete, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
		}

		protected override void OnConfigReady()
		{
			base.OnConfigReady();

			view.ClearBuyButtons();
			productService.RequestProductEntry(null, ProductEntryTagId.SHOPGACHA, OnOffersReceived);
		}

		/// <summary>
		/// The first offer is the one shown; each of its currencies gets a button.
		/// </summary>
		private void OnOffersReceived(GetProductEntryResponseVO productResponse, bool success)
		{
			if (!success || productResponse == null || productResponse.items == null || productResponse.items.Count == 0)
			{
				Logger.Warn("ShopGachaMediator: no gacha offer to show");
				return;
			}

			currentOffer = productResponse.items[0];
			view.SetOffer(currentOffer);

			if (currentOffer.price.ContainsKey(CurrencyType.CURRENCY_SOFT))
			{
				buyButtonConfigSignal.Dispatch(new BuyButtonData(CurrencyType.CURRENCY_SOFT, view.softCurrencyBuyContainer, currentOffer.price, currentOffer.id, currentOffer.product_records, string.Empty, 1));
			}

			if (currentOffer.price.ContainsKey(CurrencyType.CURRENCY_HARD))
			{
				buyButtonConfigSignal.Dispatch(new BuyButtonData(CurrencyType.CURRENCY_HARD, view.hardCurrencyBuyContainer, currentOffer.price, currentOffer.id, currentOffer.product_records, string.Empty, 1));
			}
		}

		/// <summary>
		/// Purchases of anything but a gacha item belong to the other pages and are left alone.
		/// Each bought capsule is opened, also one bought while another is opening.
		/// </summary>
		private void OnPurchaseComplete(List<ItemVO> items, bool success)
		{
			if (!success || items == null)
			{
				return;
			}

			ItemVO gachaItem = items.Find(item => item != null && item.tag_ids != null && item.tag_ids.Contains(InventoryCategory.GACHA.id));
			if (gachaItem == null)
			{
				return;
			}

			OpenGacha(gachaItem, WasPaidWithHardCurrency(gachaItem));
		}

		/// <summary>
		/// The capsule counts as premium when the offer that holds it is priced in hard currency
		/// only.
		/// </summary>
		private bool WasPaidWithHardCurrency(ItemVO gachaItem)
		{
			if (currentOffer == null || currentOffer.price == null)
			{
				return false;
			}

			return currentOffer.price.ContainsKey(CurrencyType.CURRENCY_HARD) && !currentOffer.price.ContainsKey(CurrencyType.CURRENCY_SOFT);
		}

		/// <summary>
		/// Sends the `gacha` request for the bought capsule; the new balance is applied and the
		/// returned items go to the reveal.
		/// </summary>
		public void OpenGacha(ItemVO gachaItem, bool hardCurrencyPaid)
		{
			var request = new GachaRequestVO(gachaItem.item_id);
			request.onSuccess = (GachaResponseVO response) =>
			{
				if (response.currency_balance != null)
				{
					updateBalanceSignal.Dispatch(response.currency_balance, false);
				}

				var rewards = response.inventory_items ?? new List<ItemVO>();
				GachaRevealView revealView = navigationService.PushModalView<GachaRevealView>(ViewId.GACHA_REVEAL);
				revealView.Init(rewards, hardCurrencyPaid);
			};
			request.onFailure = (GachaResponseVO response) =>
			{
				messageService.ShowError("Could not open the capsule: " + response.error);
			};

			networkService.ExecuteRequest(request);
		}

		/// <summary>
		/// Called by the reveal once the capsule is open.
		/// </summary>
		public void HandleGacha(List<ItemVO> rewards)
		{
			// The reveal switched the page off while it was up.
			gameObject.SetActive(true);

			handleGachaRewardsSignal.Dispatch(rewards);
			StartCoroutine(ShowRewardsCoroutine(rewards));
		}

		/// <summary>
		/// The rewards window is pushed first and filled a frame later, once it listens.
		/// </summary>
		private IEnumerator ShowRewardsCoroutine(List<ItemVO> rewards)
		{
			navigationService.PerformNavigationOperation<MultipleRewardsView>(new UINavigationInfo(UINavigationOperationType.PUSH, ViewId.REWARDS, true));

			yield return null;

			setMultipleRewardsTitleSignal.Dispatch("CONGRATULATIONS!_YOU_GET_STUFF_REWARD_DIALOGUE");
			showMultipleRewardsAddItemsSignal.Dispatch(rewards);
		}
	}
}
