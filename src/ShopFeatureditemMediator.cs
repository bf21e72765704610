/*
 * Shows the first "shop_promo" product entry in a promo item view once configuration is ready, or
 * a thank-you text when there is none. The entry sets the view's labels and background texture,
 * and its buy button goes in the middle slot with a store price from the IAP service. Once a
 * button is configured, the mediator listens for purchase completion. A successful purchase
 * unsubscribes and requests the promo again, so the view shows whatever the new response holds.
 * The listenerAdded flag keeps the subscription count at most one.
 */
using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
	public class ShopFeaturedItemMediator : ListenerMediator
	{
		[Inject]
		public ShopFeaturedItemView view { get; set; }

		[Inject]
		public IBundledTexturesLibrary bundledTexturesLibrary { get; set; }

		[Inject]
		public BuyButtonConfigSignal buyButtonConfigSignal{ get; set; }
		
        [Inject]
        public IProductService productService{ get; set; }
        
        [Inject]
        public IIAPService iapService { get; set; }

		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal{ get; set; }

		/// <summary>
		/// True while OnPurchaseComplete is subscribed; AddListener and RemoveListener check it, so
		/// neither subscribes twice nor removes an absent listener.
		/// </summary>
		bool listenerAdded = false;


		protected override void OnConfigReady()
		{
			base.OnConfigReady ();
			this.Populate();
		}
		
		protected override void OnDisable()
		{
			base.OnDisable ();
			// Disabling drops the purchase subscription; the next populate subscribes again only
			// if an entry is shown.
			RemoveListener ();
		}

		void Populate()
		{
            productService.RequestProductEntry(null, "shop_promo", this.OnShopEntryRetrieved);            
		}

        private void OnShopEntryRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {
            // Stays true only when the response has no items.
            bool shopEmpty = true;
            foreach (ProductEntryVO item in productResponse.items)
            {
                shopEmpty = false;
                view.Init(item.name, item.description);

                // The background is loaded by the entry's image_url and assigned when the callback
                // runs.
                bundledTexturesLibrary.LoadGenericTexture(item.image_url, (Texture2D t) =>
                {
                    view.bg.mainTexture = t;
                });

				string price = string.Empty;
				// The store price is requested for every promo entry, whatever currency it costs.
				price = iapService.RequestPrice(item.id);

                CurrencyType type = CurrencyType.GetTypeByPrice(item.price);
                // A price that maps to no currency type falls back to a platformReceipt button;
                // either way the button goes to the middle slot with BUNDLE_BOUGHT.
                if(type != CurrencyType.INVALID)
                {
                    buyButtonConfigSignal.Dispatch(
                        new BuyButtonData(
                            type, 
                            view.slotMiddleBuyContainer.gameObject,
                            item.price, 
                            item.id,
                            item.product_records,
                            price,
                            BundleType.BUNDLE_BOUGHT,
							view.buyInputDetectable
                            ));
                }
                else
                {
                    type = CurrencyType.platformReceipt;
                    buyButtonConfigSignal.Dispatch(
                        new BuyButtonData(
                        type, 
                        view.slotMiddleBuyContainer.gameObject,
                        item.price, 
                        item.id,
                        item.product_records,
                        price,
                        BundleType.BUNDLE_BOUGHT,
						view.buyInputDetectable
                        ));
                }


                AddListener();
                // Only the first entry is shown; any later ones are ignored.
                break;
            }

            if (shopEmpty)
            {
                // With no entry, the background, buy input and buy slot are hidden and
                // STARTER_PACK_THANKS is passed to the description label.
                view.bg.gameObject.SetActive(false);
				view.buyInputDetectable.gameObject.SetActive(false);
                view.slotMiddleBuyContainer.gameObject.SetActive(false);
                view.descriptionLabel.gameObject.SetActive(true);
                view.descriptionLabel.SetLabel("STARTER_PACK_THANKS");
            }
        }

		private void OnPurchaseComplete(List<ItemVO> inventory_items, bool success)
		{
			// A failed purchase keeps the listener and the current display.
			if (success)
			{
				// Unsubscribing first lets the fresh response subscribe again only if it still has
				// an entry.
				RemoveListener();
				this.Populate();
			}
		}

		private void AddListener()
		{
			if (!listenerAdded)
			{
				purchaseCompleteSignal.AddListener (OnPurchaseComplete);
				listenerAdded = true;
			}
		}
		
		private void RemoveListener()
		{
			if (listenerAdded)
			{
				purchaseCompleteSignal.RemoveListener (OnPurchaseComplete);
				listenerAdded = false;
			}
		}

		/// <summary>
		/// Fills the view with a fixed title and description and a texture loaded by the
		/// "dravavik_charge" key.
		/// </summary>
		void PopulateStarterPack()
		{
			view.Init("Starter Pack", "Get your starter pack! Awesome! Great!");

			bundledTexturesLibrary.LoadGenericTexture("dravavik_charge", (Texture2D t) =>
			{
				view.bg.mainTexture = t;
			});
		}

	}
}
