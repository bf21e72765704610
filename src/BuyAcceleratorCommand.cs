/*
 * Buys one accelerator of the injected type and then activates it. Execute asks the accelerator
 * service for the instant-buy product entry, and if there is none the command ends without
 * retaining. Otherwise it retains, builds a purchase of quantity one from that entry, subscribes
 * to purchase completion and dispatches the purchase. On completion it unsubscribes, then requests
 * activation for each returned item whose catalog product carries the currency-accelerator tag.
 * Each activation callback calls Release. If the purchase failed or no item has that tag, the
 * command is released at once.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class BuyAcceleratorCommand : Command
	{
		[Inject]
		public EAcceleratorType acceleratorType { get; set; }

		[Inject]
		public IActivateService activateService { get; set; }
		
		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }
		
		[Inject]
		public IAcceleratorService acceleratorService { get; set; }
		
		[Inject]
		public IPurchaseService purchaseService { get; set; }
		
		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }

		[Inject]
		public PurchaseSignal purchaseSignal { get; set; }
		
		public override void Execute()
		{
			ProductEntryVO productEntry = this.acceleratorService.GetInstantBuyAccelerator(this.acceleratorType);
			
			if(productEntry != null)
			{
				// Retain keeps the command alive after Execute returns, until the purchase or
				// activation callbacks call Release.
				this.Retain();
				this.RequestPurchase(productEntry);
			}
		}

		private void RequestPurchase(ProductEntryVO productEntry)
		{
			PurchaseEntryData purchaseEntryData = new PurchaseEntryData();
			// The payment comes from the shop entry's price, while the product record uses
			// productId. The shop entry id and the product id are separate values.
			purchaseEntryData.payment = productEntry.price;
			purchaseEntryData.quantity = 1;
			purchaseEntryData.shopEntryId = productEntry.id;
			
			ProductRecordVO productRecordVO = new ProductRecordVO();
			productRecordVO.id = productEntry.productId;
			productRecordVO.quantity = 1;
			purchaseEntryData.productRecords.Add(productRecordVO);
			
			// The listener is added before the dispatch, so a completion raised while the dispatch
			// is still running is still heard.
			purchaseCompleteSignal.AddListener(OnPurchaseComplete);
			purchaseSignal.Dispatch(purchaseEntryData);
		}

		private void OnPurchaseComplete(List<ItemVO> inventory_items, bool success)
		{
			bool releaseNow = true;

			// The listener is removed first, so completions of later purchases don't reach this
			// command.
			this.purchaseCompleteSignal.RemoveListener(this.OnPurchaseComplete);

			if (success)
			{
				foreach (ItemVO itemVO in inventory_items)
				{
					// Each returned item is matched to its catalog product by template_id to read
					// its tag ids.
					ProductVO productVO = productCatalogData.GetData().keyedItems[itemVO.template_id];
					
					if (productVO.tag_ids.Contains(InventoryCategory.CURRENCY_ACCELERATOR.id))
					{
						// Release is left to the activation callback, so the command stays
						// retained while activation is pending.
						releaseNow = false;
						RequestActivate(itemVO);
					}
				}
			}

			if (releaseNow)
			{
				this.Release();
			}
		}

		private void RequestActivate(ItemVO item)
		{
			activateService.RequestActivateItem(item.item_id, new ActivateResponseHandler((ItemResponseVO itemResponse, bool success) => {
				if (success)
				{
					Logger.Log("RequestActivate: '" + item.template_id + "' is activated");
				}
				else
				{
					Logger.Log("RequestActivate: Failed to activate '" + item.template_id + "'");
				}
				
				this.Release();
			}));
		}
	}
}
