/*
 * Caches the player's XP item for each building class and sends XP grant requests to the server.
 * Init seeds buildingXPLookup with placeholder items for five classes and builds the reverse map
 * from template id to class. It then requests XP_BUILDING inventory and subscribes to inventory
 * updates, and both handlers replace placeholders with the real items. EntityUpgradeService reads
 * XP quantities from buildingXPLookup. GrantXP stores the balance from a successful response for
 * GetLastGrantedBalance, and RewardDataForProduct turns a catalog product into display data
 * according to its tags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using RalveZa;

namespace RalveZa
{
    public class XPService : IXPService
    {
        [Inject] public IMessageService messageService { get; set; }
        [Inject] public INetworkService networkService { get; set; }
        [Inject] public IUserModel userModel { get; set; }
        [Inject] public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }
        [Inject] public IInventoryService inventoryService { get; set; }
        [Inject] public InventoryUpdatedSignal inventoryUpdatedSignal { get; set; }

        /// <summary>
        /// Keyed by building class. Until inventory arrives, each value is a placeholder that holds
        /// only its template id.
        /// </summary>
        public Dictionary<string, ItemVO> buildingXPLookup { get; private set; } // building class -> item vo

        /// <summary>
        /// Reverse of the five seeds, mapping an XP template id to its building class; it is built
        /// once in Init.
        /// </summary>
        private Dictionary<string, string> buildingXpTemplateToClassID;

        /// <summary>
        /// Balance from the latest successful GrantXP. It starts empty and is replaced whole on
        /// each success, never merged.
        /// </summary>
        private List<ItemVO> lastGrantedBalance = new List<ItemVO>();

        public void Init()
        {
            buildingXPLookup = new Dictionary<string, ItemVO>();
            // make requests for buildingclasses XP inventory items
            buildingXPLookup.Add("HQ", new ItemVO { template_id = "xp_hq" });
            buildingXPLookup.Add("BARRACKS", new ItemVO { template_id = "xp_barracks" });
            buildingXPLookup.Add("FACTORY", new ItemVO { template_id = "xp_factory" });
            buildingXPLookup.Add("AIRPORT", new ItemVO { template_id = "xp_airport" });
            buildingXPLookup.Add("SEAPORT", new ItemVO { template_id = "xp_seaport" });

            // Built from the seeds at this point, so it covers exactly these five template ids.
            // ToDictionary would throw if two seeds shared a template id.
            buildingXpTemplateToClassID = buildingXPLookup.ToDictionary(kv => kv.Value.template_id, kv => kv.Key);

            inventoryService.RequestInventory(InventoryCategory.XP_BUILDING, OnInventoryReceived);
            inventoryUpdatedSignal.AddListener(OnInventoryUpdated);
        }

        /// <summary>
        /// Initial fill: a known template overwrites its class's placeholder, while an unknown
        /// template is added under its own template id. The dictionary can therefore hold both
        /// class keys and template-id keys.
        /// </summary>
        private void OnInventoryReceived(List<ItemVO> items, bool success)
        {
            if (!success)
            {
                Logger.Error("Could not receive building XP items from inventory! THIS IS BAD");
                return;
            }
            foreach (var item in items)
            {
                string buildingClass;
                if (buildingXpTemplateToClassID.TryGetValue(item.template_id, out buildingClass))
                    buildingXPLookup[buildingClass] = item;
                else
                    buildingXPLookup[item.template_id] = item;
                Debug.Log("XP ITEM: " + item);
            }
        }

        /// <summary>
        /// Stricter than the initial fill: it ignores items without the XP_BUILDING tag and drops
        /// unknown templates instead of adding them.
        /// </summary>
        private void OnInventoryUpdated(List<ItemVO> items)
        {
            foreach (var item in items)
            {
                if (!item.tag_ids.Contains(InventoryCategory.XP_BUILDING.id))
                    continue;

                string buildingClass;
                if (buildingXpTemplateToClassID.TryGetValue(item.template_id, out buildingClass))
                {
                    Debug.Log("UPDATED BUILDING XP " + buildingClass + "   " + item);
                    buildingXPLookup[buildingClass] = item;                    
                }
            }
        }

        /// <summary>
        /// The result goes through the optional handler. On success the balance is stored first,
        /// then handler(response, true) is called; on failure the error text is shown, then
        /// handler(null, false) is called.
        /// </summary>
        public void GrantXP(long xpAmount, XPGrantedHandler onXPGrantedHandler)
        {
            GrantXPRequestVO requestVO = new GrantXPRequestVO(xpAmount);
            requestVO.onSuccess = (GrantXPResponseVO responseVO) =>
            {
                GrantXPResponseVO grantXpResponse = responseVO;
                lastGrantedBalance = grantXpResponse.currency_balance;

                if (onXPGrantedHandler != null)
                    onXPGrantedHandler(grantXpResponse, true);
            };
            requestVO.onFailure = (GrantXPResponseVO responseVO) =>
            {
                string message = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
                messageService.ShowError(message);

                if (onXPGrantedHandler != null)
                    onXPGrantedHandler(null, false);
            };
            networkService.ExecuteRequest(requestVO);
        }

        /// <summary>
        /// Tags are checked in order: unit, then soft or hard currency, then CEO bay. A product
        /// that matches none of them returns a LevelUpRewardViewData with no fields set.
        /// </summary>
        public LevelUpRewardViewData RewardDataForProduct(string rewardItem, int quantity)
        {
            if (productCatalogData == null)
            {
                Logger.Error("product catalog data is null");
            }
            ProductVO product = productCatalogData.GetData().keyedItems[rewardItem];
            LevelUpRewardViewData levelUpRewardViewData = new LevelUpRewardViewData();

            if (product.tag_ids.Contains(InventoryCategory.UNIT.id))
            {
                levelUpRewardViewData.title = product.name;
                levelUpRewardViewData.rewardItemKey = rewardItem;
                levelUpRewardViewData.rewardType = LevelUpRewardType.UNIT;
            }
            else if (product.tag_ids.Contains("currency_soft") || product.tag_ids.Contains("currency_hard"))
            {
                // The currency title is the quantity as text, so 250 becomes "250". The type
                // starts as soft and becomes hard when the hard tag is present, so a product with
                // both tags counts as hard.
                levelUpRewardViewData.title = quantity.ToString();
                levelUpRewardViewData.rewardType = LevelUpRewardType.CURRENCY_SOFT;

                if(product.tag_ids.Contains("currency_hard"))
                {
                    levelUpRewardViewData.rewardType = LevelUpRewardType.CURRENCY_HARD;
                }
            }
            else if (product.tag_ids.Contains(InventoryCategory.CEO_BAY.id))
            {
                // CEO bay rewards use the raw product key as their title, whereas unit rewards use
                // product.name.
                levelUpRewardViewData.rewardType = LevelUpRewardType.CEOBAY;
                levelUpRewardViewData.title = rewardItem;
            }

            return levelUpRewardViewData;
        }

        /// <summary>
        /// Never returns null: a null stored balance yields a fresh empty list. Otherwise the
        /// stored list itself is returned, not a copy.
        /// </summary>
        public List<ItemVO> GetLastGrantedBalance()
        {
            if (lastGrantedBalance != null)
            {
                return lastGrantedBalance;
            }
            return new List<ItemVO>();
        }
    }
}
