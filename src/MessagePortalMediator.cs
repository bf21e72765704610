/*
 * Shows the message portal's current news item and carries out its call to action. OnConfigReady
 * refreshes the message unless an earlier action left returnToHQWhenReturning set; then it clears
 * the flag and goes to the HQ menu instead. RefreshMessage fills the view and loads the image
 * through a promise. For buynow items it also requests the product entry so OnProductReceived can
 * configure a buy button. The main button branches on the message action, while cancel, background
 * taps and unknown actions return to HQ.
 */
#pragma warning disable 0168

using System;
using System.Collections.Generic;

using strange.extensions.mediation.impl;
using strange.extensions.promise.api;
using strange.extensions.promise.impl;
using UnityEngine;

namespace RalveZa
{
	public class MessagePortalMediator : ListenerMediator
	{
		[Inject]
		public MessagePortalView view { get; set; }

		[Inject]
		public IMessagePortalService messagePortalService {get;set;}

		[Inject]
		public IResourceLoadingService<Texture> imageLoading { get; set; }
		
		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal { get; set; }

		[Inject]
		public IProductService productService { get; set; }

		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

		[Inject]
		public BuyButtonConfigSignal buyButtonConfigSignal { get; set; }

		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }

		[Inject]
		public IPauseDetectionService pauseDetectionService { get;set; }

		[Inject]
		public IIAPService iapService { get; set;}

		[Inject] 
		public LoginSignal loginSignal { get; set; }

		/// <summary>
		/// Pending image load, kept so OnDisable can detach UpdateTexture.
		/// </summary>
		Promise<Texture> loadTexture;
		/// <summary>
		/// Action of the last shown message; keeps this value when no message is available.
		/// </summary>
		string currentMessageType = "open_view_shop_currency_hard";
		/// <summary>
		/// Set before leaving for the shop, login or app store, or after a purchase; read and
		/// cleared in OnConfigReady.
		/// </summary>
		bool returnToHQWhenReturning = false;

		protected override void OnConfigReady()
		{	
			if (returnToHQWhenReturning) {
				returnToHQWhenReturning = false;
				goToHQMenuSignal.Dispatch ();
				// Returning here skips base.OnConfigReady and RefreshMessage.
				return;
			}
			base.OnConfigReady ();
			RefreshMessage ();
		}

		protected override void RegisterListeners()
		{
			base.RegisterListeners ();
			RegisterListener<InputDetectable>(view.buttonInputDetectable.inputClickSignal, OnButtonPressed);
			RegisterListener<InputDetectable>(view.cancelInputDetectable.inputClickSignal, OnCancelPressed);
			RegisterListener<InputDetectable>(view.bgInputDetectable.inputClickSignal, OnCancelPressed);
			RegisterListener<List<ItemVO>, bool>(purchaseCompleteSignal, OnPurchaseComplete);

		}

		protected override void OnDisable()
		{
			base.OnDisable();
			if (loadTexture != null) {
				loadTexture.RemoveListener(UpdateTexture);
			}
			view.image.mainTexture = null;
		}

		private void RefreshMessage()
		{
			var message = messagePortalService.GetCurrentNewsItem();
			if (message == null)return;
			currentMessageType = message.action;

			// Each body id is localized and followed by a newline.
			string bodyText = string.Empty;
			foreach (var id in message.content_body_ids) {
				bodyText += Localization.Get(id) + "\n";
			}

			view.Init(message.content_title_id, bodyText, message.action);
			SetImageURL(Localization.Get(message.content_image_url_id));

			if (message.action == "buynow" && message.metadata.ContainsKey("product_entry_id")) {
				productService.RequestProductEntry(message.metadata["product_entry_id"], null, OnProductReceived);
			}
			// The item counts as viewed as soon as it is shown.
			messagePortalService.SetAsViewed (message);
		}

		/// <summary>
		/// For each item the plain button is hidden and a buy button configured, with the currency
		/// type taken from the price, or platformReceipt when that is INVALID. The price label is
		/// rewritten per item, so the last item's price remains.
		/// </summary>
		private void OnProductReceived(GetProductEntryResponseVO productResponse, bool success)
		{
			foreach (var item in productResponse.items) {
				Logger.Info("Found product entry to buy in news item");
				string priceString = string.Empty;
				priceString = iapService.RequestPrice (item.id);
				view.buttonInputDetectable.gameObject.SetActive(false);
                CurrencyType currencyType = CurrencyType.GetTypeByPrice(item.price);
                if (currencyType != CurrencyType.INVALID)
                {
                    buyButtonConfigSignal.Dispatch(new BuyButtonData(currencyType, view.buyButtonContainer.gameObject, item.price, item.id, item.product_records, priceString, 1));
                }
                else 
                {
                    buyButtonConfigSignal.Dispatch(new BuyButtonData(CurrencyType.platformReceipt, view.buyButtonContainer.gameObject, item.price, item.id, item.product_records, priceString, 1));
                }

                view.priceLabel.SetLabel(priceString);
			}

		}


		private void SetImageURL(string url)
		{
			loadTexture = imageLoading.Load (url);
			loadTexture.Then(UpdateTexture);
		}

		private void UpdateTexture(Texture t)
		{
			view.image.mainTexture = t;
		}

		private void OnButtonPressed(InputDetectable input)
		{
			switch (currentMessageType) {
			case "open_view_shop_currency_hard":
				returnToHQWhenReturning = true;
				var shopView = navigationService.PushModalView<ShopMenuView>(ViewId.SHOP);
				shopView.GoToCurrency ();
				break;
			// Buying goes through the buy button set up in OnProductReceived.
			case "buynow":
				break;
			case "connect_facebook":
				//link to account 
				returnToHQWhenReturning = true;
				loginSignal.Dispatch (TurboAuthProvider.FACEBOOK);
				break;
			case "open_appstore":
				returnToHQWhenReturning = true;
				NativeUtil.OpenAppStoreLink();	
				break;
			default:
				Logger.Warn ("Unsupported Action: " + currentMessageType);
				GoToHQ ();
				break;
			}
		}

		private void OnCancelPressed(InputDetectable input)
		{
			GoToHQ ();
		}

		private void GoToHQ()
		{
			// Pause detection is reset before leaving.
			pauseDetectionService.ResetPauseDetection ();
			goToHQMenuSignal.Dispatch ();
		}
        
		/// <summary>
		/// Any purchase completion, successful or not, sends the view to HQ on the next config
		/// ready.
		/// </summary>
		private void OnPurchaseComplete(List<ItemVO> items, bool success)
		{
			returnToHQWhenReturning = true;
		}
	}
}
