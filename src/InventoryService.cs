/*
 * Caches inventory items per category and answers queries by scanning those cached lists. The
 * cache is filled in two ways: RequestInventory fetches one category from the network and replaces
 * its list, while purchases, which arrive through purchaseCompleteSignal once PostConstruct
 * registers the listener, go through ProcessAllRequestToCaches. That method adds product-catalog
 * tags to each item and files it under every category whose id is among its tags. Because one item
 * can sit in several category lists, removal and most lookups walk every list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class InventoryService : IInventoryService
    {
        [Inject]
        public INetworkService networkService { get; set; }
        [Inject]
        public IMessageService messageService { get; set; }
        [Inject]
        public ReceivedInventorySignal receivedInventorySignal { get; set; }
        [Inject]
        public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }
        [Inject]
        public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }
        [Inject]
        public InventoryUpdatedSignal inventoryUpdatedSignal { get; set; }
        [Inject]
        public IUnitDataProvider unitData { get; set; }

        public const string DRAVAVIK_TAG = "unit_dravavik";

        /// <summary>
        /// A key is present only once a category has been fetched or filled at least once. The same
        /// ItemVO may be held in several lists, one for each category tag it carries.
        /// </summary>
        private Dictionary<InventoryCategoryBase, List<ItemVO>> cachedInventory;

        public InventoryService()
        {
            cachedInventory = new Dictionary<InventoryCategoryBase, List<ItemVO>>();
        }

        [PostConstruct]
        public void PostConstruct()
        {
            RegisterListeners();
        }

        private void RegisterListeners()
        {
            purchaseCompleteSignal.AddListener(OnPurchaseComplete);
        }

        /// <summary>
        /// On success each item is processed on its own through AddItemToCache, so
        /// inventoryUpdatedSignal fires once per item and then once more for the whole list. On
        /// failure nothing is cached or dispatched.
        /// </summary>
        private void OnPurchaseComplete(List<ItemVO> items, bool success)
        {
            if (success)
            {
                if (items != null && items.Count > 0)
                {
                    foreach (ItemVO item in items)
                    {
                        AddItemToCache(item);
                    }
                }
                else
                    Logger.Warn("No items to add");
                // Dispatched even when the list is null or empty, right after the warning.
                inventoryUpdatedSignal.Dispatch(items);
            }
            else
                Logger.Error("InventoryService : Purchase failed");
        }

        public void RequestInventory(InventoryCategoryBase requestType, InventoryRetrievedHandler onItemsRetrievedHandler, bool forceRefresh = false)
        {
            // A cache hit calls the handler synchronously with the cached list object itself. It
            // sends no request and does not dispatch receivedInventorySignal.
            if (cachedInventory.ContainsKey(requestType) && !forceRefresh)
            {
                if (onItemsRetrievedHandler != null)
                    onItemsRetrievedHandler(cachedInventory[requestType], true);
            }
            else
            {
                GetItemRequestVO request = new GetItemRequestVO();
                // Only the currency category is requested through cmds; every other category is
                // requested by its id as a tag.
                if (requestType == InventoryCategory.CURRENCY)
                    request.cmds = new List<string>() { requestType.id };
                else
                    request.tag_ids = new List<string>() { requestType.id };

                request.onSuccess = (ItemResponseVO responseVO) =>
                {
                    // This replaces the whole category list with the response list, so items added
                    // earlier through AddToCache for this category are dropped. The handler and
                    // the signal then both get that same list object.
                    this.SetCache(requestType, responseVO.items);
                    if (onItemsRetrievedHandler != null)
                        onItemsRetrievedHandler(responseVO.items, true);
                    receivedInventorySignal.Dispatch(this.cachedInventory[requestType]);
                };
                // The cache is left untouched on failure, and the handler gets a null list with
                // false.
                request.onFailure = (ItemResponseVO responseVO) =>
                {
                    string errorMessage = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
                    messageService.ShowError(errorMessage);
                    if (onItemsRetrievedHandler != null)
                        onItemsRetrievedHandler(null, false);
                };
                networkService.ExecuteRequest(request);
            }
        }

        /// <summary>
        /// Items with no item_id are skipped. When the catalog holds the template id, its tags are
        /// appended to the item's own tag_ids, which changes the item, so processing the same item
        /// twice appends the catalog tags twice. If the catalog entry for that key is null, the
        /// item is skipped entirely. The item is then added to every category whose id it carries:
        /// an item tagged with the ids of two categories ends up in both lists.
        /// </summary>
        private void ProcessAllRequestToCaches(List<ItemVO> allItems)
        {
            foreach (ItemVO item in allItems)
            {
                if (string.IsNullOrEmpty(item.item_id))
                    continue;

                string templateId = item.template_id;
                if (!string.IsNullOrEmpty(templateId) && productCatalogData.GetData().keyedItems.ContainsKey(templateId))
                {
                    ProductVO productVO = productCatalogData.GetData().keyedItems[templateId];

                    if (productVO == null)
                    {
                        Logger.Error("Invalid product entry for key : " + templateId + ", not adding item to cache");
                        continue;
                    }

                    // The item's tag_ids must be non-null here and in the category check below.
                    item.tag_ids.AddRange(productVO.tag_ids);
                }

                foreach (InventoryCategoryBase category in InventoryCategory.inventoryCategories)
                {
                    if (item.tag_ids.Contains(category.id))
                    {
                        AddToCache(category, item);
                    }
                }
            }
            // Fires once per call with the whole input list, skipped items included.
            inventoryUpdatedSignal.Dispatch(allItems);
        }

        /// <summary>
        /// Afterwards the category maps to the caller's list object itself, not a copy, and any
        /// previous list is replaced.
        /// </summary>
        private void SetCache(InventoryCategoryBase category, List<ItemVO> items)
        {
            if (!cachedInventory.ContainsKey(category))
                cachedInventory[category] = new List<ItemVO>();

            cachedInventory[category] = items;
        }

        public void AddItemToCache(ItemVO item)
        {
            List<ItemVO> temp= new List<ItemVO>();
            temp.Add(item);
            // A single item is wrapped in a one-element list so that it takes the same tagging and
            // filing path as a batch.
            ProcessAllRequestToCaches(temp);
        }

        public void AddItemsToCache(List<ItemVO> items)
        {
            ProcessAllRequestToCaches(items);
        }

        private void AddToCache(InventoryCategoryBase category, ItemVO item)
        {
            // A category with replacesCache starts a new list on every add, so it keeps only the
            // most recently added item. If a batch holds two items of such a category, only the
            // second remains.
            if (!cachedInventory.ContainsKey(category) || category.replacesCache)
                cachedInventory[category] = new List<ItemVO>();
            cachedInventory[category].Add(item);
        }

        /// <summary>
        /// Output items are added only when the attachment category is already cached; otherwise the
        /// next fetch of that category supplies them.
        /// </summary>
        public void UpdateInventoryFromFusion(FusionTransactionVO fusionTransaction)
        {
            if (fusionTransaction.input_item_ids != null)
                RemoveInventoryItemsById(fusionTransaction.input_item_ids);
            List<ItemVO> attachments;
            if (cachedInventory.TryGetValue(InventoryCategory.ATTACHMENT, out attachments))
                attachments.AddRange(fusionTransaction.output_items);
        }

        /// <summary>
        /// Removes every occurrence of each id from every cached list.
        /// </summary>
        public void RemoveInventoryItemsById(List<string> itemIds)
        {
            foreach (string key in itemIds)
            {
                foreach (KeyValuePair<InventoryCategoryBase, List<ItemVO>> kvp in cachedInventory)
                {
                    List<ItemVO> value = kvp.Value;
                    for (int i = 0; i < value.Count; i++)
                    {
                        if (value[i].item_id == key)
                        {
                            value.RemoveAt(i);
                            // Stepping back keeps the index on the element that moved into the
                            // removed slot. For [a, a, b] and id a: at index 0 the first a is
                            // removed and i becomes -1, then at index 0 again the second a is
                            // removed.
                            i--;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the first match in dictionary enumeration order. If nothing matches, it logs an
        /// error and returns null.
        /// </summary>
        public ItemVO GetItemByItemId(string searchItemId)
        {
            foreach (KeyValuePair<InventoryCategoryBase, List<ItemVO>> kvp in cachedInventory)
            {
                List<ItemVO> value = kvp.Value;
                for (int i = 0; i < value.Count; i++)
                {
                    if (value[i].item_id == searchItemId)
                        return value[i];
                }
            }
            Logger.Error("GetItemByItemId : Could not find inventory item for id : " + searchItemId);
            return null;
        }

        public List<string> GetOwnedUnitIds()
        {
            // Returns an empty list when the unit category has never been cached. Items with an
            // empty template id are left out, and duplicates are kept.
            if (!cachedInventory.ContainsKey(InventoryCategory.UNIT))
                return new List<string>();
            return cachedInventory[InventoryCategory.UNIT].Where(itemVO => !string.IsNullOrEmpty(itemVO.template_id)).Select(itemVO => itemVO.template_id).ToList<string>();
        }

        /// <summary>
        /// A dravavik unit counts as owned only when some owned dravavik skin's template id equals a key
        /// of that unit's visual_ids.
        /// </summary>
        public List<string> GetOwnedUnitDravavikData()
        {
            List<string> unitIds = new List<string>();
            // Empty unless both the dravavik data and dravavik skin categories are cached.
            if (!cachedInventory.ContainsKey(InventoryCategory.UNITSENSODATA) || !cachedInventory.ContainsKey(InventoryCategory.UNITSENSOSKIN))
            {
                return unitIds;
            }
                
            foreach (ItemVO item in cachedInventory[InventoryCategory.UNITSENSODATA])
            {
                ComponentedUnitVO unitVo = unitData[item.template_id];
                // Breaks the outer visual_ids loop after the first matching skin, so each data
                // item is added at most once.
                bool exit = false;
                foreach (KeyValuePair<string, string> kvp in unitVo.visual_ids)
                {
                    foreach (ItemVO skinItem in cachedInventory[InventoryCategory.UNITSENSOSKIN])
                    {
                        if (kvp.Key == skinItem.template_id)
                        {
                            unitIds.Add(item.template_id);
                            exit = true;
                            break;
                        }
                    }
                    if (exit)
                    {
                        break;
                    }
                    
                }
            }
            return unitIds;
        }

        public List<string> GetAllUnitDravavikData()
        {
            // Returns template ids in list order; null or empty ids are not filtered out.
            List<string> unitIds = new List<string>();
            if (!cachedInventory.ContainsKey(InventoryCategory.UNITSENSODATA))
                return unitIds;
            foreach (ItemVO item in cachedInventory[InventoryCategory.UNITSENSODATA])
            {
                unitIds.Add(item.template_id);
            }
            return unitIds;
        }

        /// <summary>
        /// Concatenates template ids from the unit data, dravavik data and building data lists, in
        /// that order. Categories that are not cached add nothing, and duplicates are not removed.
        /// </summary>
        public List<string> GetOwnedAllUnitTypesData()
        {
            List<string> unitIds = new List<string>();
            if (cachedInventory.ContainsKey(InventoryCategory.UNITDATA))
            {
                foreach (ItemVO item in cachedInventory[InventoryCategory.UNITDATA])
                {
                    unitIds.Add(item.template_id);
                }
            }
            if(cachedInventory.ContainsKey(InventoryCategory.UNITSENSODATA))
            {
                foreach (ItemVO item in cachedInventory[InventoryCategory.UNITSENSODATA])
                {
                    unitIds.Add(item.template_id);
                }
            }
            if(cachedInventory.ContainsKey(InventoryCategory.BUILDINGDATA))
            {
                foreach (ItemVO item in cachedInventory[InventoryCategory.BUILDINGDATA])
                {
                    unitIds.Add(item.template_id);
                }
            }
            return unitIds;
        }

        /// <summary>
        /// Collects skins the same way: unit skins, then dravavik skins, then building skins.
        /// </summary>
        public List<string> GetOwnedAllUnitTypesSkinIds()
        {
            List<string> skinIds = new List<string>();
            if (cachedInventory.ContainsKey(InventoryCategory.UNITSKIN))
            {
                foreach (ItemVO item in cachedInventory[InventoryCategory.UNITSKIN])
                {
                    skinIds.Add(item.template_id);
                }
            }
            if (cachedInventory.ContainsKey(InventoryCategory.UNITSENSOSKIN))
            {
                foreach (ItemVO item in cachedInventory[InventoryCategory.UNITSENSOSKIN])
                {
                    skinIds.Add(item.template_id);
                }
            }
            if (cachedInventory.ContainsKey(InventoryCategory.BUILDINGSKIN))
            {
                foreach (ItemVO item in cachedInventory[InventoryCategory.BUILDINGSKIN])
                {
                    skinIds.Add(item.template_id);
                }
            }
            return skinIds;
        }

        public List<ItemVO> GetItemsByTemplateId(string templateId)
        {
            List<ItemVO> itemVOs = new List<ItemVO>();

            // Every list is scanned, so an item filed under two categories appears twice in the
            // result.
            foreach (KeyValuePair<InventoryCategoryBase, List<ItemVO>> kvp in cachedInventory)
            {
                List<ItemVO> items = kvp.Value;
                for (int i = 0; i < items.Count; i++)
                {
                    if (items[i].template_id == templateId)
                        itemVOs.Add(items[i]);
                }
            }

            return itemVOs;
        }

        /// <summary>
        /// Returns the first item that carries any of the given tags, in dictionary enumeration
        /// order, or null if none does.
        /// </summary>
        public ItemVO GetItemByTagId(params string[] tagIds)
        {
            foreach (KeyValuePair<InventoryCategoryBase, List<ItemVO>> kvp in cachedInventory)
            {
                foreach (ItemVO item in kvp.Value)
                {
                    if (item.tag_ids.Any(id => tagIds.Contains(id)))
                        return item;
                }
            }
            return null;
        }

        public List<ItemVO> GetItemsByTagId(params string[] tagIds)
        {
            List<ItemVO> itemVOs = new List<ItemVO>();

            foreach (KeyValuePair<InventoryCategoryBase, List<ItemVO>> kvp in cachedInventory)
            {
                List<ItemVO> items = kvp.Value;
                for (int i = 0; i < items.Count; i++)
                {
                    foreach (string tagId in tagIds)
                    {
                        // The Contains check keeps each item once in the result, even when it
                        // matches several tags or is held in several category lists.
                        if (items[i].tag_ids.Contains(tagId) && !itemVOs.Contains(items[i]))
                            itemVOs.Add(items[i]);
                    }
                }
            }

            return itemVOs;
        }

        /// <summary>
        /// The failure path of RequestInventory passes a null list with false; every success path
        /// passes a list with true.
        /// </summary>
        public delegate void InventoryRetrievedHandler(List<ItemVO> inventory, bool success);
    }
}
