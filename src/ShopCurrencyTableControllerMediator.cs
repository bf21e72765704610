/*
 * Fills the currency shop table from the "shop_currency" product entries and keeps its buy buttons
 * from starting two purchases at once. One frame after enable, it subscribes to the
 * currency-updated and purchase-complete signals and requests the entries. A successful response
 * is ordered by first record quantity and handed to the table with cell setup and cell ID
 * callbacks. Each cell shows its amount and icons, gets a buy button through BuyButtonConfigSignal
 * and joins a list. A press on any listed buy input disables every listed button, and the
 * purchase-complete signal enables them again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ShopCurrencyTableControllerMediator : Mediator
    {
        private List<ProductEntryVO> items = new List<ProductEntryVO> ();
        
        [Inject]
        public ShopCurrencyTableController view { get; set; }
        
        [Inject]
        public IOperationExecutor executor { get; set; }
        
        [Inject]
        public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData{ get; set; }

        [Inject]
        public IProductService productService { get; set; }
        
        [Inject]
        public BuyButtonConfigSignal buyButtonConfigSignal { get; set; }
        [Inject]
        public SetUserProfileCurrencyFilteringSignal setUserProfileCurrencyFilteringSignal { get; set; }
        
        [Inject]
        public UserProfileCurrencyWasUpdatedSignal userProfileCurrencyWasUpdatedSignal { get; set; }
        
        [Inject]
        public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }

        [Inject]
        public IIAPService iapService { get; set; }
        
        public void OnEnable ()
        {
            // delay one frame
            this.StartCoroutine(DelayAndFecth());
        }
        
        public void OnDisable()
        {
            // Undoes the subscriptions made in DelayAndFecth, so the next enable subscribes once
            // rather than twice.
            this.userProfileCurrencyWasUpdatedSignal.RemoveListener(this.OnCurrencyUpdated);
            this.purchaseCompleteSignal.RemoveListener(this.OnPurchaseCompleteSignal);
        }
        
        private void OnCurrencyUpdated()
        {
            // Any currency update is answered by dispatching the None filter.
            this.setUserProfileCurrencyFilteringSignal.Dispatch(CurrencyUpdateFilter.None);
        }
        
        protected IEnumerator DelayAndFecth()
        {
            yield return null;
            this.userProfileCurrencyWasUpdatedSignal.AddListener(this.OnCurrencyUpdated);
            this.purchaseCompleteSignal.AddListener(this.OnPurchaseCompleteSignal);
            
            // The null first argument and "shop_currency" select the entries; the callback
            // receives the response and a success flag.
            this.productService.RequestProductEntry(null, "shop_currency", this.OnCurrencyShopEntryRetrieved);
        }
        
        private void OnCurrencyShopEntryRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {
            if (!success)
            {
                return;
            }

            CatalogVO<ProductVO> catalog = this.productCatalogData.GetData();

            Dictionary<string, int> sortingTable = new Dictionary<string, int>();
            // ToDictionary throws if two catalog products share an id.
            Dictionary<string, ProductVO> catalogDictionary = catalog.ToDictionary(item => item.id);
            foreach (ProductEntryVO entryToProduct in productResponse.items)
            {
                foreach (ProductRecordVO record in entryToProduct.product_records)
                {
                    if (catalogDictionary.ContainsKey(record.id))
                    {
                        ProductVO product = catalogDictionary[record.id];
                        int packQuantity = product.pack_quantity;
                        sortingTable[entryToProduct.name] = packQuantity;
                    }
                    else
                    {
                        sortingTable[entryToProduct.name] = 1000000000;
                    }
                }
            }
            
            
            this.items = productResponse.items;
            // Sorts ascending by the first record's quantity, so every entry needs at least one
            // record; OrderBy keeps equal quantities in response order.
            this.items = this.items.OrderBy(o => o.product_records[0].quantity).ToList();
            this.SortAndPopulate();
        }

        /// <summary>
        /// Passes the ordered entries to the table as one flat list, with empty itemData, headers
        /// and header keys.
        /// </summary>
        private void SortAndPopulate ()
        {
            //hashtable with key = Currency name value = List of Items items
            Dictionary<string, List<object>> itemData = new Dictionary<string, List<object>> ();
            
            //no headers
            List<string> headers = new List<string> ();
            List<string> headerKeys = new List<string> ();
            List<object> items = new List<object> ();
            
            // add keys to our arrays
            foreach (ProductEntryVO product in this.items)
            {
                // PopulateTable takes a List<object>, so the entries are copied over in their
                // current order.
                items.Add (product);
            }

            SetupCellDelegate setupCell = this.SetupShopItemCell;
            GetCellIdDelegate cellID = this.GetCellID;
        
            this.view.tableView.PopulateTable (itemData, setupCell, headers, headerKeys, items, 483f, cellID);
        }
        
        public string GetCellID (object product)
        {
            ProductEntryVO p = (ProductEntryVO)product;
            // Entries with the same id get the same cell ID, and an object that is not a
            // ProductEntryVO throws InvalidCastException.
            return "ProductEntry:" + p.id;
        }
        
        
        public void SetupShopItemCell (object product, GameObject cell)
        {
            ProductEntryVO p = (ProductEntryVO)product;
            
            string price = string.Empty;
            // Only ids containing "hard_currency" get a store price from the IAP service; every
            // other cell passes an empty price string to its buy button.
            if(p.id.Contains("hard_currency"))
            {
                // Query price from Store for every item
                price = iapService.RequestPrice(p.id);
            }
            
            ShopCurrencyCellView shopItemView = cell.GetComponent<ShopCurrencyCellView> ();
            
			// The first record's quantity is both the label text and the icon amount; "n0" shows
			// it with group separators and no decimals, e.g. 14000 as 14,000 in an English
			// culture.
			int amountToUse = p.product_records [0].quantity;
			shopItemView.amount.GetComponent<LocalizedLabel> ().SetLabel (amountToUse.ToString ("n0"));
            
            // With these thresholds, an amount of 1200 passes only 50 and 100 and shows 3 icons,
            // and anything over 14000 shows 7.
            int[] tableFractions = new[]{50, 100, 1200, 2500, 6500, 14000};
			shopItemView.AddIconsAccordingToTable (amountToUse, tableFractions);
            
            InputDetectable inputDetectable = shopItemView.buyInput;
            // Pressing this cell's buy input runs BlockAfterPress, which disables the buttons of
            // every listed cell.
            inputDetectable.inputClickSignal.AddListener (this.BlockAfterPress);
            
			// A price in one currency puts the button in the middle slot; two or more currencies
			// put it in the left slot.
			int matchingPrice = p.price.Keys.Count;
			// When the price maps to no currency type, an id containing "hard_currency" still gets
			// a platformReceipt button in the middle slot. Any other id only logs an error and
			// gets no button.
			CurrencyType type = CurrencyType.GetTypeByPrice (p.price);
            if(type != CurrencyType.INVALID)
			{
				this.buyButtonConfigSignal.Dispatch(
					new BuyButtonData(
				                  		type, 
				                  		matchingPrice == 1 ? shopItemView.slotMiddleBuyContainer.gameObject : shopItemView.slotLeftBuyContainer.gameObject,
				                  		p.price, 
				                  		p.id,
				                  		p.product_records,
				                  		price,
				                  		BundleType.BUNDLE_BOUGHT,
				                  		inputDetectable
 					));
			}
			else if(p.id.Contains("hard_currency"))
			{
				CurrencyType cType = CurrencyType.platformReceipt;
				this.buyButtonConfigSignal.Dispatch(
					new BuyButtonData(
						cType, 
						shopItemView.slotMiddleBuyContainer.gameObject,
						p.price, 
						p.id,
						p.product_records,
						price,
						BundleType.BUNDLE_BOUGHT,
						inputDetectable
						));
			}
            else
            {
                Logger.Error(string.Format("Could not figure out currency type for product '{0}'", p.id));
            }


            // The list only grows here; BlockAfterPress and OnPurchaseCompleteSignal walk all of
            // it.
            this.views.Add (shopItemView);
		}
		
		private List<ShopCurrencyCellView> views = new  List<ShopCurrencyCellView>();

		private void BlockAfterPress(InputDetectable input)
		{
			foreach (ShopCurrencyCellView view in views)
			{
				// Cells whose buy input has no DefaultButtonView are skipped.
				DefaultButtonView buttonView = view.buyInput.GetComponent<DefaultButtonView>();
				if (buttonView != null)
				{
					buttonView.SetButtonEnabled(false);
				}
			}
		}
		
		/// <summary>
		/// Re-enables every listed button whether the purchase succeeded or not.
		/// </summary>
		private void OnPurchaseCompleteSignal(List<ItemVO> items, bool success)
		{
			foreach (ShopCurrencyCellView view in views)
			{
				DefaultButtonView buttonView = view.buyInput.GetComponent<DefaultButtonView>();
				if (buttonView != null)
				{
					buttonView.SetButtonEnabled(true);
				}
			}
		}
    }
}
