/*
 * Declares the inventory service: requesting inventory by category through a callback, caching and
 * removing items, applying fusion results, and looking up owned units and items by item id,
 * template id or tag.
 */
using System;
using System.Collections.Generic;
using RalveZa;


namespace RalveZa
{
	/** <summary>Service for accessing and updating the inventory.</summary> */
	public interface IInventoryService
	{
		void RequestInventory(InventoryCategoryBase requestType, InventoryService.InventoryRetrievedHandler onItemsRetrievedHandler, bool forceRefresh = false);
		void RemoveInventoryItemsById(List<string> itemIds);
		void UpdateInventoryFromFusion(FusionTransactionVO fusionTransaction);
		List<string> GetOwnedUnitIds();
		
		List<string> GetAllUnitDravavikData();
		List<String> GetOwnedUnitDravavikData();
		List<String> GetOwnedAllUnitTypesData();
		List<string> GetOwnedAllUnitTypesSkinIds();
		
		void AddItemToCache(ItemVO item);
		void AddItemsToCache(List<ItemVO> items);
		
		ItemVO GetItemByItemId(string searchItemId);
		List<ItemVO> GetItemsByTemplateId(string templateId);
		/// <summary>
		/// The params arrays let callers pass any number of tag ids; this overload returns one
		/// item, the next returns a list.
		/// </summary>
		ItemVO GetItemByTagId(params String[] tagIds);
		List<ItemVO> GetItemsByTagId(params String[] tagId);
	}
}
