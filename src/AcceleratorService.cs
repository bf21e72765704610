/*
 * Tracks the player's time-limited currency accelerators and sums their modifiers. Init clears the
 * table and refills it from booster inventory. It then activates each held currency-accelerator
 * item and adds what activation returns. Last, it loads the shop accelerator products and keeps
 * the cheapest as the instant-buy offer. Entries are keyed by type and then by currency string, so
 * a newer item replaces an older one. The read methods delete expired entries as they go.
 */
using System;
using System.Collections.Generic;


namespace RalveZa
{
	public class AcceleratorService : IAcceleratorService
	{
		[Inject]
		public INetworkService 							networkService 					{ get; set; }
		[Inject]
		public IInventoryService						inventoryService				{ get; set; }
		[Inject]
		public IProductService							productService					{ get; set; }
		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>>	productCatalogData				{ get; set; }
		[Inject]
		public IServerTimeService 						serverTimeService 				{ get; set; }
		[Inject]
		public IActivateService							activateService					{ get; set; }

		[Inject]
		public UpdateAcceleratorSignal					updateBoosterSignal				{ get; set; }

		/// <summary>
		/// Cheapest product from the latest successful product request; null until that callback
		/// has run.
		/// </summary>
		private ProductEntryVO							instantBuyAccelerator;
		private Dictionary<EAcceleratorType, Dictionary<string, Accelerator>>
														accelerators					= new Dictionary<EAcceleratorType, Dictionary<string, Accelerator>>();
		/// <summary>
		/// Every product from each successful request is appended here; nothing in this class
		/// clears it.
		/// </summary>
		private List<ProductEntryVO>					acceleratorProducts				= new List<ProductEntryVO>();

		public AcceleratorService()
		{
		}

		public List<ProductEntryVO> GetAcceleratorProducts()
		{
			return acceleratorProducts;
		}
		public ProductEntryVO GetInstantBuyAccelerator(EAcceleratorType type)
		{
			return instantBuyAccelerator;
		}

		public void Init()
		{
			RebuildAcceleratorData();
			SanityCheckCurrencyAccelerator();
			RequestProducts("shop_accelerator");
		}

		public void RebuildAcceleratorData()
		{
			accelerators.Clear();
			inventoryService.RequestInventory(
				InventoryCategory.CURRENCY_BOOSTER_ITEM,
				delegate (List<ItemVO> inventory, bool success)
				{				
					// A failed, null or empty reply skips AddAccelerators, so the table stays
					// empty and no update signal is dispatched.
					if(success && inventory != null && inventory.Count != 0)
					{
						AddAccelerators(inventory);
					}
				}, false);
		}

		private void SanityCheckCurrencyAccelerator()
		{
			inventoryService.RequestInventory(
				InventoryCategory.CURRENCY_ACCELERATOR,
				delegate (List<ItemVO> inventory, bool success)
				{				
					if(success)
					{
						foreach(var item in inventory)
						{
							activateService.RequestActivateItem(item.item_id, delegate(ItemResponseVO itemResponse, bool success_activate){
								if(success_activate)
								{
									AddAccelerators(itemResponse.items);
								}
							});
						}
					}	
				}, true);
		}
		private void RequestProducts(string type)
		{
			productService.RequestProductEntry(null, type, 
				delegate (GetProductEntryResponseVO productResponse, bool success)
				{
					if(success)
					{
						// Hard price ranks first and soft price breaks ties. A missing price key
						// reads as 0, because TryGetValue sets the out value to its default.
						// Example: A (hard 10), B (hard 5, soft 200) and C (hard 5, soft 100) give
						// C.
						int minHard = 0,
						minSoft = 0;

						ProductEntryVO cheapestProduct = productResponse.items[0];
						acceleratorProducts.Add(cheapestProduct);
						cheapestProduct.price.TryGetValue((string)CurrencyType.CURRENCY_HARD, out minHard);
						cheapestProduct.price.TryGetValue((string)CurrencyType.CURRENCY_SOFT, out minSoft);

						for (int i = 1; i < productResponse.items.Count; ++i)
						{
							var boost = productResponse.items[i];
							acceleratorProducts.Add(boost);

							int hard = 0, softPrice = 0;
							boost.price.TryGetValue((string)CurrencyType.CURRENCY_HARD, out hard);
							boost.price.TryGetValue((string)CurrencyType.CURRENCY_SOFT, out softPrice);
							// Strict comparisons keep the earlier product when both prices tie.
							if (hard < minHard || (hard == minHard && softPrice < minSoft))
							{
								cheapestProduct = boost;
								minHard = hard;
								minSoft = softPrice;
							}
						}
						instantBuyAccelerator = cheapestProduct;
					}
					else
					{
						// On failure the previous instant-buy product and product list stay as
						// they were.
						Logger.Log("RequestProducts: Failed to get '" + type + "'");
					}
				});
		}

		public void AddAccelerators(List<ItemVO> items)
		{
			foreach (var item in items)
			{
				AddAcelerator(item);
			}
			// The signal fires once per call, even when the list is empty or every item was
			// skipped.
			updateBoosterSignal.Dispatch();
		}

		private void AddAcelerator(ItemVO item)
		{
			var endTime		= item.quantity;

			var dt = endTime - serverTimeService.GetServerTimeSinceEpoch();
			// An item ending exactly now (dt 0) is still added; the next read removes it once dt
			// goes negative.
			if (dt < 0)
			{
				//Expired or stale data
				return;
			}

			EAcceleratorType type;
			string currencyType;
			if (item.tag_ids.Contains(InventoryCategory.CURRENCY_BOOSTER_ITEM.id))
			{
				type = EAcceleratorType.SoftCurrency;
				currencyType = "currency_type_1";
			}
			else
			{
				Logger.Warn("AddAcelerator: Unknown accellerator!: " + item);
				return;
			}

			Dictionary<string, Accelerator> activeAccelerator = GetAccelerators(type);
			// Assignment replaces any accelerator already held under this key, so two boosters of
			// the same currency do not add up; the last one added wins.
			var booster = activeAccelerator[currencyType] = new Accelerator(item);
			Logger.Log("AddAcelerator: " + booster);
		}

		/// <summary>
		/// Creates and stores an empty inner table on first access, so callers never get null.
		/// </summary>
		public Dictionary<string, Accelerator> GetAccelerators(EAcceleratorType type)
		{
			Dictionary<string, Accelerator> activeAccelerator;
			if (!accelerators.TryGetValue(type, out activeAccelerator))
			{
				activeAccelerator = new Dictionary<string, Accelerator>();
				accelerators.Add(type, activeAccelerator);
			}
			return activeAccelerator;
		}

		public bool IsActive(EAcceleratorType type)
		{
			// An accelerator whose data parsed to 0 leaves the sum at 0, so it counts as inactive.
			return GetModifier(type) > 0.0f;
		}

		public float GetModifier(EAcceleratorType type)
		{
			float modifier = 0.0f;
			long now = serverTimeService.GetServerTimeSinceEpoch();
			var accelerator = GetAccelerators(type);
			// Iterates over a copy so that expired entries can be removed from the live table
			// without breaking the enumeration.
			foreach (var booster in new List<KeyValuePair<string, Accelerator>>(accelerator))
			{
				var dt = booster.Value.endTime - now;
				if (dt < 0)
				{
					accelerator.Remove(booster.Key);
					continue;
				}
				modifier += booster.Value.modifier;
			}
			return modifier;
		}

		/// <summary>
		/// Largest remaining time among unexpired entries, or 0 when there are none. Example: now
		/// 1000 with end times 1500 and 1200 gives 500.
		/// </summary>
		public long GetLongestTimeLeft(EAcceleratorType type)
		{
			long result = 0;
			long now = serverTimeService.GetServerTimeSinceEpoch();
			var accelerator = GetAccelerators(type);
			foreach (var booster in new List<KeyValuePair<string, Accelerator>>(accelerator))
			{
				var dt = booster.Value.endTime - now;
				if (dt < 0)
				{
					accelerator.Remove(booster.Key);
					continue;
				}
				result = dt > result ? dt : result;
			}
			return (long)result;
		}
		/// <summary>
		/// Latest absolute end time among unexpired entries, or 0 when there are none; the example
		/// above gives 1500.
		/// </summary>
		public long GetLongestEndTime(EAcceleratorType type)
		{
			long result = 0;
			long now = serverTimeService.GetServerTimeSinceEpoch();
			var accelerator = GetAccelerators(type);
			foreach (var booster in new List<KeyValuePair<string, Accelerator>>(accelerator))
			{
				var dt = booster.Value.endTime - now;
				if (dt < 0)
				{
					accelerator.Remove(booster.Key);
					continue;
				}
				result = booster.Value.endTime > result ? booster.Value.endTime : result;
			}
			return (long)result;
		}
	}
}
