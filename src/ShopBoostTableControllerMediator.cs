/*
 * Fills the boost shop table from two product entries and activates bought accelerators. Each
 * enable clears the flags and, a frame later, requests the "shop_boost" and "shop_accelerator"
 * entries. Each reply stores its items and sets its flag, and SortAndPopulate builds the table
 * only after both have come back, in either order. The table calls SetupShopItemCell for each row,
 * which fills the cell, dispatches buy-button setup for each price currency and records the cell
 * for BlockAfterPress. A successful purchase of an item tagged as a currency accelerator triggers
 * an activation request.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    public class ShopBoostTableControllerMediator : ListenerMediator
    {
        #region Dependencies
        [Inject]
        public ShopBoostTableController view { get; set; }

        [Inject]
        public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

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
        public IActivateService activateService { get; set; }

        #endregion

        /// <summary>
        /// Holds the boost entries, which are sorted and then merged with accelerators. Cleared on
        /// each fetch.
        /// </summary>
        private List<ProductEntryVO> items = new List<ProductEntryVO>();
        private List<ProductEntryVO> acceleratorItems = new List<ProductEntryVO>();
        /// <summary>
        /// Holds the cells set up since the last build, which are all disabled together when any
        /// buy input is pressed.
        /// </summary>
        private List<ShopCurrencyCellView> views = new List<ShopCurrencyCellView>();
        bool gotSoftCurrency = false;
        bool gotAccelerators = false;

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            RegisterListener(userProfileCurrencyWasUpdatedSignal, OnCurrencyUpdated);
            RegisterListener<List<ItemVO>, bool>(purchaseCompleteSignal, OnPurchaseCompleteSignal);
        }

        public void OnEnable()
        {
            base.OnEnable();
            // Both replies of the new fetch must arrive before the table rebuilds.
            gotSoftCurrency = false;
            gotAccelerators = false;
            StartCoroutine(DelayAndFecth());
        }

        private void OnCurrencyUpdated()
        {
            setUserProfileCurrencyFilteringSignal.Dispatch(CurrencyUpdateFilter.HardOnly);
        }

        protected IEnumerator DelayAndFecth()
        {
            yield return null;

            // Clearing items first keeps a re-enable from appending duplicate boost rows.
            items.Clear();
            productService.RequestProductEntry(null, "shop_boost", OnShopEntryRetrieved);
            productService.RequestProductEntry(null, "shop_accelerator", OnAcceleratorShopEntryRetrieved);
        }

        /// <summary>
        /// The reply's items are read only when the request succeeded.
        /// </summary>
        private void OnShopEntryRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {

            var catalog = productCatalogData.GetData();
            var qtyLookup = new Dictionary<string, int>();

            // ToDictionary throws if the catalog holds duplicate ids.
            var itemDictionary = catalog.ToDictionary(item => item.id, item => item); // to enable lookup

            if (success)
            foreach (var item in productResponse.items)
            {
                foreach (ProductRecordVO record in item.product_records)
                {
                    if (itemDictionary.ContainsKey(record.id))
                    {
                        var product = itemDictionary[record.id];
                        int packSize = product.pack_quantity;
                        qtyLookup[item.name] = packSize;
                    }
                    else
                    {
                        qtyLookup[item.name] = 1000000000; // super high qty for stuff without a pack size
                    }
                }

                items.Add(item);
            }
            // Set even on failure, so the table still builds, in that case with no boost rows. The
            // sort below is ascending by first record quantity, e.g. 500, 100, 2000 become 100,
            // 500, 2000. An entry with no records throws.
            gotSoftCurrency = true;
            // manually sort items by coin amount
            items = items.OrderBy(o => o.product_records[0].quantity).ToList();

            SortAndPopulate();
        }

        private void OnAcceleratorShopEntryRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {
            var catalog = productCatalogData.GetData();
            var qtyLookup = new Dictionary<string, int>();
            var itemDictionary = catalog.ToDictionary(item => item.id, item => item); // to enable lookup

            if (success)
            {
                foreach (var item in productResponse.items)
                {
                    acceleratorItems.Add(item);
                }
            }

            // Set even when the request failed, so one failed reply does not block the table.
            gotAccelerators = true;

            SortAndPopulate();
        }

        private int EstimateValue(ProductEntryVO item)
        {
            // Only the hard-currency price counts, so an item priced only in soft currency
            // estimates as 0.
            int value = 0;

            if (item.price.Keys.Contains(CurrencyType.CURRENCY_HARD))
            {
                value += item.price[CurrencyType.CURRENCY_HARD];
            }

            return value;
        }


        private void SortAndPopulate()
        {
            // Returns until both replies are in, so the second reply to arrive does the build.
            if (!gotSoftCurrency || !gotAccelerators)
                return;

            if (acceleratorItems.Count >= 2)
            {
                // The second accelerator goes first, then the first lands at index 4 of the
                // shifted list: boosts A, B, C, D give acc1, A, B, C, acc0, D. At least three
                // boosts are needed or the second Insert throws. With fewer than two accelerators
                // none are added, and any past the second are left out.
                items.Insert(0, acceleratorItems[1]);
                items.Insert(4, acceleratorItems[0]);
            }

            // The filter, include and exclude collections are passed empty. Only data carries the
            // entries, as objects, in the merged order.
            views.Clear();
            var filterList = new Dictionary<string, List<object>>();
            // Some shivs
            var includeList = new List<string>();
            var excludeList = new List<string>();


            var data = new List<object>();
            foreach (var record in items)
            {
                data.Add(record);
            }

            // construct the shop list
            // This delegate will get called for each filtered product
            SetupCellDelegate createCell = SetupShopItemCell;
            GetCellIdDelegate getCellId = GetCellID;
            view.tableView.PopulateTable(
                filterList,
                createCell,
                includeList,
                excludeList,
                data,
                483f,
                getCellId);
        }
        public string GetCellID(object product)
        {
            ProductEntryVO item = (ProductEntryVO)product;
            // The row id is the product id with a prefix, e.g. id "x" gives "ProductEntry:x".
            return "ProductEntry:" + item.id;
        }
        // For each shop item row
        public void SetupShopItemCell(object product, GameObject cell)
        {
            ProductEntryVO item = (ProductEntryVO)product;
            var cellView = cell.GetComponent<ShopCurrencyCellView>();
            var input = cellView.buyInput;
            // Registered each time the cell is set up. A press on any cell's buy input disables
            // every recorded cell.
            input.inputClickSignal.AddListener(BlockAfterPress);

            // this currency cell consists of three buy buttons (the actual buy button and two dummy buttons for space)
            int amount = item.product_records[0].quantity;
            // n0 formats with group separators, e.g. 12500 shows as "12,500" under an English
            // culture.
            cellView.amount.GetComponent<LocalizedLabel>().SetLabel(amount.ToString("n0"));
            
            int[] currencyThresholds = { 500, 2000, 4500, 12500, 32500, 70000 };
            cellView.AddIconsAccordingToTable(amount, currencyThresholds);

            // Overwrite amount and icons to show accelerator amounts
            if (item.tag_ids.Contains("shop_accelerator"))
            {
                // Disable original cell stuff
                cellView.amount.gameObject.SetActive(false);
                cellView.iconGrid.gameObject.SetActive(false);
                cellView.boosterItems.SetActive(true);

                // Every accelerator shows 50 percent and 7 days, except the id checked below,
                // which shows 1 day. Labels read, for example, "7 " plus the localised days text.
                int boostSize = 7;
                int boostPercent = 50;

                if (item.id == "boost_currency_50p_1d_shop") boostSize = 1;

                cellView.boostDuration.SetLabel(boostSize.ToString() + " " + Localization.Get("STORE_DAYS"));
                cellView.boostAmount.SetLabel(boostPercent.ToString() + Localization.Get("STORE_PERCENT_BOOST"));
            }

            // With a single price currency the button goes in the middle slot. With two, soft
            // takes the left slot and hard the right. A price with neither key gets no button.
            int priceCount = item.price.Keys.Count;
            if (item.price.ContainsKey(CurrencyType.CURRENCY_SOFT))
            {
                buyButtonConfigSignal.Dispatch(new BuyButtonData(
                    CurrencyType.CURRENCY_SOFT,
                    priceCount == 1 ? cellView.slotMiddleBuyContainer.gameObject : cellView.slotLeftBuyContainer.gameObject,
                    item.price,
                    item.id,
                    item.product_records, 
                    string.Empty,
                    1,
                    input));
            }

            if (item.price.ContainsKey(CurrencyType.CURRENCY_HARD))
            {
                buyButtonConfigSignal.Dispatch(new BuyButtonData(
                    CurrencyType.CURRENCY_HARD,
                    priceCount == 1 ? cellView.slotMiddleBuyContainer.gameObject : cellView.slotRightBuyContainer.gameObject,
                    item.price,
                    item.id,
                    item.product_records, 
                    string.Empty,
                    1,
                    input));
            }

            views.Add(cellView);
        }

        private void BlockAfterPress(InputDetectable input)
        {
            foreach (var view in views)
            {
                // Cells without a ButtonSpamPrevention are passed over.
                ButtonSpamPrevention spamPrevention = view.GetComponent<ButtonSpamPrevention>();
                if (spamPrevention != null)
                    spamPrevention.TriggerDisabled();
            }
        }
        #region Helpers
        public static IEnumerator FixBuyButton(GameObject buttonParent, InputDetectable inputToUse)
        {
            // Waits two frames before looking up the BuyButtonView under buttonParent, which must
            // exist by then.
            yield return null;
            yield return null;

            // Need to use our tap detectable
            var onceButton = buttonParent.GetComponentInChildren<BuyButtonView>();
            // Toggling the object off and on around the swap reruns its Unity disable and enable
            // handling with the new input.
            onceButton.gameObject.SetActive(false);
            onceButton.buttonInput = inputToUse;
            onceButton.gameObject.SetActive(true);

            // hide visuals on buy button
            UISprite bg = onceButton.GetComponent<UISprite>();
            bg.enabled = false;
            onceButton.buttonBackground.gameObject.SetActive(false);
        }
        #endregion
        #region Purchase
        private void OnPurchaseCompleteSignal(List<ItemVO> items, bool success)
        {
            CheckIfAcctivationIsNeeded(items, success);
        }
        private void CheckIfAcctivationIsNeeded(List<ItemVO> items, bool success)
        {
            // Failed purchases do nothing. Each bought item's tags are looked up in the catalog by
            // template_id.
            if (success)
            {

                foreach (var item in items)
                {
                    var itemVO = item;
                    // Using catalog is a lazy way of getting tags. Overall we likely want to store tags in the ItemVO directly. 
                    ProductVO productVO = productCatalogData.GetData().keyedItems[itemVO.template_id];

                    if (productVO.tag_ids.Contains(InventoryCategory.CURRENCY_ACCELERATOR.id))
                    {
                        // The outcome is only logged, and a failed activation is not retried here.
                        activateService.RequestActivateItem(itemVO.item_id, (itemResponse, activateSuccess) =>
                        {
                            if (activateSuccess)
                            {
                                Logger.Log("RequestActivate: '" + itemVO.template_id + "' is activated");
                            }
                            else
                            {
                                Logger.Log("RequestActivate: Failed to activate '" + itemVO.template_id + "'");
                            }
                        });
                    }
                }
            }
        }
        #endregion
    }
}
