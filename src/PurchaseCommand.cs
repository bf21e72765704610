/*
 * Carries out a shop purchase for the injected entry, either through Google Play in-app billing or
 * through the purchase service with in-game currency. Execute blocks input and picks the path.
 * Android billing events then pass a receipt to the purchase service, and OnPurchaseComplete hands
 * out rewards, updates the balance and dispatches the completion signal. The command is retained
 * while a callback is pending, and the two private fields carry state from Execute to the
 * callbacks. The Restore override turns the purchasable view and input back on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class PurchaseCommand : Command
	{
		/// <summary>
		/// Response codes treated as a user cancellation, for which no failure message is shown.
		/// </summary>
		private const int RESPONSE_CODE_CANCELED = 1;
		private const int RESPONSE_CODE_IAB_CANCELED = -1005;

		private bool isInAppPurchase;
		private PurchaseResponseVO purchaseTransaction;
		
		[Inject]
		public PurchaseEntryData paramPurchaseEntryData{ get; set; }
		[Inject]
		public IPurchaseService purchaseService{ get; set; }
		[Inject]
		public IIAPService iapService{ get; set; }
		[Inject]
		public INavigationService navigationService{ get; set; }
		[Inject]
		public IOperationExecutor operationExecutor{ get; set; }
		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }
		[Inject]
		public UpdateBalanceSignal updateBalanceSignal{ get; set; }
		[Inject]
		public PurchaseCompleteSignal purchaseCompleteSignal{ get; set; }
		[Inject]
		public ShowRewardScreenSignal showRewardScreenSignal{ get; set; }
		[Inject]
		public IAnalyticsService analyticsService{ get; set; }
		[Inject]
		public IInputService inputService{ get; set; }
		
		public PurchaseCommand()
		{
		}
		
		public override void Execute()
		{
			// Reset at the start so the callbacks only see state set during this purchase.
			isInAppPurchase = false;
			purchaseTransaction = null;

			Logger.Log("PurchaseCommand : target object : "+ paramPurchaseEntryData.shopEntryId, GameLoggerLevel.PURCHASE);
			// Input stays disabled for the whole purchase; the Restore override turns it back on.
			inputService.SetInputState(false, null);


			// Only shop entries known to the IAP service go through store billing. With skipIAP
			// set, such entries instead get a development receipt payment and continue down the
			// currency path.
			if (iapService.GetProductEntryIds().Contains(paramPurchaseEntryData.shopEntryId))
			{
				if (GameProperties.skipIAP)
				{
					GrantPurchaseForFree();
				}
				else
				{
					isInAppPurchase = true;
				}
			}
			
			ValidatePayment();
		}

		private void GrantPurchaseForFree()
		{
			Logger.Log("Hard currency purchase being granted for free", GameLoggerLevel.PURCHASE);
			// The payment is replaced by a single RECEIPT_DEV entry with a random amount from 1 to
			// Int32.MaxValue - 1. It is then validated and requested like an ordinary currency
			// payment.
			paramPurchaseEntryData.payment = new Dictionary<string, int>();
			paramPurchaseEntryData.payment.Add(CurrencyType.RECEIPT_DEV,UnityEngine.Random.Range(1, Int32.MaxValue));
		}

		private void HandleInAppPurchase()
		{
            //iap

            AndroidInAppPurchaseManager.ActionProductPurchased += OnAndroidProductPurchased;
			AndroidInAppPurchaseManager.ActionProductConsumed += OnAndroidProductConsumed;
			AndroidInAppPurchaseManager.instance.purchase(paramPurchaseEntryData.shopEntryId);
			Retain();
		}

		private void HandleOutOfCurrency()
		{
			ShopMenuView shop = null;
			
			// Reuses the shop if it is already the top view, otherwise pushes it as a modal. It
			// then opens the currency tab when hard currency was asked for and the boost tab
			// otherwise.
			if( navigationService.GetTopViewMeta().name != UINavigationController.ViewIdToViewName(ViewId.SHOP) )
			{
				shop = navigationService.PushModalView<ShopMenuView>(ViewId.SHOP);
			}
			else
			{
				shop = UINavigationController.ViewByViewId(ViewId.SHOP).view.GetComponent<ShopMenuView>();	
			}

			if( shop != null )
			{
				if (paramPurchaseEntryData.payment.ContainsKey(CurrencyType.CURRENCY_HARD))
				{
					shop.GoToCurrency();
				}
				else
				{
					shop.GoToBoost();
				}
			}
			else
			{
				Logger.Error("PurchaseCommand : Could not find ShopView to navigate to");
			}
		}
		
		private void ValidatePayment()
		{
			if (isInAppPurchase)
			{
				HandleInAppPurchase();
			}
			else if (purchaseService.ValidatePayment(paramPurchaseEntryData.payment))
            {
				Logger.Log("PurchaseCommand : payment validated, requesting purchase of : "+ paramPurchaseEntryData.shopEntryId, GameLoggerLevel.PURCHASE);

				purchaseService.RequestPurchase(paramPurchaseEntryData, OnPurchaseComplete);
				// Retained until OnPurchaseComplete runs.
				Retain();
			}
			else
			{
				HandleOutOfCurrency();
			}
		}

	    private void OnAndroidProductPurchased(BillingResult result)
		{
			if (result.isSuccess)
			{
				// Purchase success

				Logger.Log("Product Purchase Success: " + result.purchase.orderId, GameLoggerLevel.PURCHASE);

				// The billing result's purchase fields are packed into a JSON receipt that the
				// purchase service sends with the request. OnPurchaseComplete then continues the
				// flow.
				Dictionary<string,object> receiptPayload = new Dictionary<string,object>();
				receiptPayload.Add("orderId",result.purchase.orderId);
				receiptPayload.Add("packageName",result.purchase.packageName);
				receiptPayload.Add("productId",result.purchase.SKU);
				receiptPayload.Add("purchaseTime",result.purchase.time.ToString());
				receiptPayload.Add("purchaseState",(int)result.purchase.state);
				receiptPayload.Add("developerPayload",result.purchase.developerPayload);
				receiptPayload.Add("purchaseToken",result.purchase.token);
				receiptPayload.Add("signature",result.purchase.signature);
				receiptPayload.Add("originalJson",result.purchase.originalJson);
				
				string receipt = JsonConvert.SerializeObject(receiptPayload);

				paramPurchaseEntryData.receipt = receipt;

				purchaseService.RequestPurchase(paramPurchaseEntryData, OnPurchaseComplete);

		    }
		    else
		    {
		        // Handle possible errors

		        if ((result.response != RESPONSE_CODE_CANCELED) && (result.response != RESPONSE_CODE_IAB_CANCELED)) 
				{
					// Only failures other than the two cancellation codes are logged and shown in
					// a native message.
					Logger.Log("Product Purchase Failed: code: " + result.response, GameLoggerLevel.PURCHASE);
					AndroidMessage.Create ("Product Purchase Failed", result.message);
				}

				// Every failure, cancelled or not, unsubscribes both billing handlers, reports an
				// unsuccessful purchase and releases the command.
				AndroidInAppPurchaseManager.ActionProductPurchased -= OnAndroidProductPurchased;
				AndroidInAppPurchaseManager.ActionProductConsumed -= OnAndroidProductConsumed;

				
				purchaseCompleteSignal.Dispatch(null, false);
				Release();
			}
			
		}

		private void OnAndroidProductConsumed(BillingResult result)
		{
			// Consumption is the last billing step, so this handler unsubscribes itself whatever
			// the outcome.
			AndroidInAppPurchaseManager.ActionProductConsumed -= OnAndroidProductConsumed;

			if (result.isSuccess)
			{
				Logger.Log("Product Consume Success: " + result.purchase.orderId, GameLoggerLevel.PURCHASE);

			}
			else
			{
				if ((result.response != RESPONSE_CODE_CANCELED) && (result.response != RESPONSE_CODE_IAB_CANCELED))
				{
					Logger.Log("Product Consume Failed: code: " + result.response, GameLoggerLevel.PURCHASE);
					AndroidMessage.Create ("Product Consume Failed", result.message);
				}
			}

			// The server response stored by OnPurchaseComplete supplies the items for the delayed
			// completion signal. This is where an in-app purchase finally dispatches success and
			// releases the command.
			List<ItemVO> inventoryItems = purchaseTransaction != null ? purchaseTransaction.inventory_items : null;
			purchaseCompleteSignal.Dispatch(inventoryItems, true);
			Release();

		}

        //handle in app purchase or iap
        private void OnPurchaseComplete(PurchaseResponseVO purchaseResponse, bool success)
        {
			// Stored so OnAndroidProductConsumed can report the granted items once consumption
			// finishes.
			purchaseTransaction = purchaseResponse;

			// This flag decides whether the command is released at the end of this method. It
			// stays false on the in-app path, where OnAndroidProductConsumed does the release
			// instead.
			bool dispatchSignal = false;

            if (success)
            {
				Logger.Log("PurchaseCommand : Purchase success", GameLoggerLevel.PURCHASE);

				// A successful response with no items releases the command without dispatching any
				// signal or updating the balance.
				if( purchaseTransaction.inventory_items == null || purchaseTransaction.inventory_items.Count == 0 )
				{
					Release();
					return;
				}

				Logger.Log("PurchaseCommand : purchaseTransaction" + purchaseTransaction.inventory_items.ToString() + purchaseTransaction.inventory_items.Count.ToString(), GameLoggerLevel.PURCHASE);

				if (isInAppPurchase)
				{
					if (paramPurchaseEntryData.productRecords == null)
					{
						purchaseCompleteSignal.Dispatch(null, true);
						Release();
						return;
					}
					
					if (paramPurchaseEntryData.productRecords.Count == 0)
					{
						purchaseCompleteSignal.Dispatch(null, true);
						Release();
						return;
					}

					string currencyAmount = null;
					string currencyType = null;
					
					GoogleProductTemplate product = AndroidInAppPurchaseManager.instance.inventory.GetProductDetails(paramPurchaseEntryData.shopEntryId);
					// Store prices come in micros; for example, "4990000" divided by 1000000 gives
					// 4.99. That amount is sent with the currency code as a revenue record.
					currencyAmount = (Double.Parse(product.priceAmountMicros) / 1000000).ToString();
					currencyType = product.priceCurrencyCode;

					// consume in-app purchase
					
					Logger.Log("Consume product: " + paramPurchaseEntryData.shopEntryId, GameLoggerLevel.PURCHASE);
					// Consuming lets the product be bought again; the result arrives in
					// OnAndroidProductConsumed.
					AndroidInAppPurchaseManager.instance.consume(paramPurchaseEntryData.shopEntryId);
					dispatchSignal = false;


					RevenueAnalyticsRecord record = new RevenueAnalyticsRecord(paramPurchaseEntryData.shopEntryId, currencyAmount, currencyType);
					analyticsService.SendRecord(record, EAnalyticsRecordFilter.AdjustChartboost, false);
					
					foreach( ProductRecordVO productRecord in paramPurchaseEntryData.productRecords )
					{
						// Each product record goes to the entry's own rewards handler when one is
						// set, and to the reward screen otherwise.
						if (paramPurchaseEntryData.rewardsHandler == null)
						{
							showRewardScreenSignal.Dispatch(productRecord.id, productRecord.quantity);
						}
						else
						{
							paramPurchaseEntryData.rewardsHandler.HandleRewards(productRecord.id, productRecord.quantity);
						}
					}
				}
            	else //For items purchased not using real money
            	{
					int i = 0;
					// Stops at the first null item, so later items in the list get no reward.
					while (i < purchaseTransaction.inventory_items.Count)
					{
						ItemVO item = purchaseTransaction.inventory_items[i];
						if (item == null)
						{
							break;
						}
						
						string itemID = item.template_id;
						if (String.IsNullOrEmpty(itemID))
						{
							// Items without a template id get a fixed currency id from their tags,
							// with hard currency checked first. With neither tag, the id stays
							// empty.
							if (item.tag_ids.Contains(CurrencyType.CURRENCY_HARD))
							{
								itemID = "hard_currency_1";
							}
							else if (item.tag_ids.Contains(CurrencyType.CURRENCY_SOFT))
							{
								itemID = "soft_currency_1";
							}
						}
						
						Logger.Log("PurchaseCommand : purchaseTransactionItem - " + item.item_id + " quantity: " + item.quantity.ToString(), GameLoggerLevel.PURCHASE);
						if (paramPurchaseEntryData.rewardsHandler == null)
						{
							showRewardScreenSignal.Dispatch(itemID, item.quantity);
						}
						else
						{
							paramPurchaseEntryData.rewardsHandler.HandleRewards(itemID, item.quantity);
						}
						i++;
					}
					
            		purchaseCompleteSignal.Dispatch(purchaseTransaction.inventory_items, true);
            		dispatchSignal = true;
				}
				
				// The balance is updated on both successful paths.
				updateBalanceSignal.Dispatch(purchaseTransaction.currency_balance, false);
            }
            else
            {
				purchaseCompleteSignal.Dispatch(null, false);
				Logger.Log("PurchaseCommand : Purchase failed", GameLoggerLevel.PURCHASE);
				dispatchSignal = true;
			}

			// Only the purchased handler is removed here; the consumed handler removes itself.
			AndroidInAppPurchaseManager.ActionProductPurchased -= OnAndroidProductPurchased;

			if (dispatchSignal)
			{
				Release();
			}
        }

		/// <summary>
		/// Called by the framework when it resets this command. It re-enables the purchasable view
		/// and input before the base reset.
		/// </summary>
		public override void Restore()
		{
			ReenablePurchasableView();
			inputService.SetInputState(true, null);
			base.Restore();
		}

		public void ReenablePurchasableView()
		{
			if( paramPurchaseEntryData.purchasableHandler != null )
			{
				paramPurchaseEntryData.purchasableHandler.ReenablePurchaseView();
			}
		}

	}
}
