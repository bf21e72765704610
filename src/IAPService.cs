/*
 * Loads store product entries, fetches their Android prices and redeems purchases the store still
 * holds. LoadProducts asks productService for entries. Their ids are registered with
 * AndroidInAppPurchaseManager, and billing setup and product-detail retrieval follow as chained
 * callbacks. The details fill productPrices, which RequestPrice reads, and queue already-purchased
 * SKUs. ProcessPendingPurchases sends one queued purchase at a time to purchaseService as a Google
 * receipt, consumes it, and moves on after each successful consume. Every manager event handler
 * unsubscribes itself on entry, so each subscription serves one callback.
 */
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class IAPService : IIAPService
    {
        [Inject]
        public IProductService productService { get; set; }

        [Inject]
        public IPurchaseService purchaseService { get; set; }

        [Inject]
        public UpdateBalanceSignal updateBalanceSignal { get; set; }

        /// <summary>
        /// Maps SKU to the store's price string. It stays null until product details arrive, and
        /// RequestPrice treats null as not yet initialized.
        /// </summary>
        private Dictionary<string, string> productPrices { get; set; }

        /// <summary>
        /// SKUs the store reports as purchased, handled from the front one at a time; each is
        /// removed only after its consume succeeds.
        /// </summary>
        private List<string> pendingPurchases;
        /// <summary>
        /// Appended to on every successful product response and never cleared here.
        /// </summary>
        private List<String> productEntryIds = new List<String>();

        public IAPService()
        {
        }

        public string RequestPrice(string productId)
        {
            // Possible results: "FREE" when skipIAP is set, an empty string before prices load,
            // the stored price for a known SKU, and "Error" for an unknown SKU or an empty stored
            // price.
            string price = string.Empty;

            if (GameProperties.skipIAP)
            {
                price = "FREE";
                return price;
            }

            if (productPrices == null)
            {
                Logger.Error("RequestPrice : IAP Product prices not yet initialized, must wait for product information");
                return price;
            }

            if (productPrices.ContainsKey(productId))
            {
                Logger.Log("See price : " + productPrices[productId], GameLoggerLevel.PURCHASE);
                price = productPrices[productId];

            }
            else
            {
                Logger.Error("Could not find price for product : " + productId);
            }

            if (string.IsNullOrEmpty(price))
            {
                price = "Error";
            }

            return price;
        }

        public void LoadProducts()
        {

            Logger.Log("Loading IAP Products", GameLoggerLevel.PURCHASE);

            // Both store tags go to productService in one request, and the reply arrives in
            // OnCurrencyProductEntriesRetrieved.
            var storeIds = new List<string>(){ "store_apple", "store_google" };

            productService.RequestProductEntriesByTags(storeIds, OnCurrencyProductEntriesRetrieved);

        }

        void OnCurrencyProductEntriesRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {
            if (success)
            {
                Logger.Log("Received product entries for currency. Catalog version: " + productResponse.product_catalog_version, GameLoggerLevel.PURCHASE);
                ProcessCurrencyProducts(productResponse.items);
            }
            else
            {
                Logger.Error("Request for currency product entries failed");
            }

        }

        public List<string> GetProductEntryIds()
        {
            return productEntryIds;
        }

        void ProcessCurrencyProducts(List<ProductEntryVO> currencyProducts)
        {

            // Each id is kept for GetProductEntryIds and registered with the Android manager
            // before the store loads.
            foreach (ProductEntryVO product in currencyProducts)
            {
                productEntryIds.Add(product.id);
                Logger.Log("product id : " + product.id, GameLoggerLevel.PURCHASE);
                AndroidInAppPurchaseManager.instance.addProduct(product.id);
            }

            // The handler is subscribed before loadStore is called, so a result raised during that
            // call still reaches it.
            AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnAndroidBillingInitComplete;

            // Prepare the store.
            AndroidInAppPurchaseManager.instance.loadStore();
        }

        void OnAndroidBillingInitComplete(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnAndroidBillingInitComplete;

            if (result.isSuccess)
            {
                Logger.Log("Android Billing Init Success", GameLoggerLevel.PURCHASE);

                AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnAndroidRetrieveProductsFinished;
                AndroidInAppPurchaseManager.instance.retrieveProducDetails();
            }
            else
            {
                Logger.Error("Android Billing Init Failed: code: " + result.response + " : message:" + result.message);
            }
        }

        void OnAndroidRetrieveProductsFinished(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnAndroidRetrieveProductsFinished;

            if (result.isSuccess)
            {

                List<GoogleProductTemplate> products = AndroidInAppPurchaseManager.instance.inventory.products;

                Logger.Log("Android Retrieve Products Success: product count: " + products.Count, GameLoggerLevel.PURCHASE);

                // Both collections are rebuilt on each successful retrieval, replacing earlier
                // prices and queue contents.
                productPrices = new Dictionary<string, string>();
                pendingPurchases = new List<string>();

                foreach (GoogleProductTemplate product in products)
                {

                    Logger.Log("Product : " + product.SKU + " : " + product.priceCurrencyCode + " : " + product.price, GameLoggerLevel.PURCHASE);

                    productPrices.Add(product.SKU, product.price);

                    //Check for any pending purchases
                    var purchaseDetails = AndroidInAppPurchaseManager.instance.inventory.IsProductPurchased(product.SKU);
                    // Purchased products are queued so ProcessPendingPurchases can send them to
                    // the purchase service and consume them.
                    if (purchaseDetails)
                    {
                        pendingPurchases.Add(product.SKU);
                    }
                }

                ProcessPendingPurchases();

            }
            else
            {
                Logger.Error("Android Retrieve Products Failed: code: " + result.response + " : message:" + result.message);
            }

        }

        void ProcessPendingPurchases()
        {
            // An empty or missing queue ends the chain. Otherwise only the first SKU is handled
            // here, and the next one starts from OnAndroidProductConsumed after a successful
            // consume.
            if (this.pendingPurchases == null || this.pendingPurchases.Count == 0)
                return;

            GooglePurchaseTemplate purchase = AndroidInAppPurchaseManager.instance.inventory.GetPurchaseDetails(pendingPurchases[0]);

            Logger.Log("Processing purchase: " + purchase.SKU, GameLoggerLevel.PURCHASE);

            // The receipt carries the Google purchase fields under fixed keys and is serialized to
            // JSON with Json.NET; purchaseState is sent as the enum's integer value.
            Dictionary<string, object> receiptDict = new Dictionary<string, object>(){
                  { "orderId", purchase.orderId },
                  { "packageName", purchase.packageName },
                  { "productId", purchase.SKU },
                  { "purchaseTime", purchase.time.ToString()},
                  { "purchaseState", (int)purchase.state },
                  { "developerPayload", purchase.developerPayload },
                  { "purchaseToken", purchase.token },
                  { "signature", purchase.signature },
                  { "originalJson", purchase.originalJson }
                };

            var receipt = Newtonsoft.Json.JsonConvert.SerializeObject(receiptDict);

            PurchaseEntryData purchaseEntryData = new PurchaseEntryData();
            purchaseEntryData.receipt = receipt;
            purchaseEntryData.shopEntryId = purchase.SKU;
            purchaseEntryData.quantity = 1;
            // The payment is recorded as a Google receipt with amount 0, for quantity 1 of the
            // entry whose id is the SKU.
            purchaseEntryData.payment.Add(CurrencyType.RECEIPT_GOOGLE, 0);

            // Consume is requested inside the callback whether or not the server reported success,
            // after OnAndroidInAppPurchaseComplete has run.
            purchaseService.RequestPurchase(purchaseEntryData, delegate(PurchaseResponseVO tn, bool success)
            {

                OnAndroidInAppPurchaseComplete(tn, success);

                AndroidInAppPurchaseManager.ActionProductConsumed += OnAndroidProductConsumed;
                AndroidInAppPurchaseManager.instance.consume(purchase.SKU);

                Logger.Log("Consuming product: " + purchase.SKU, GameLoggerLevel.PURCHASE);
            });
        }

        void OnAndroidInAppPurchaseComplete(PurchaseResponseVO purchaseTransaction, bool success)
        {
            if (success)
            {
                Logger.Log("IAPService : Purchase success", GameLoggerLevel.PURCHASE);

                // A success with no inventory items returns without dispatching a balance update.
                if (purchaseTransaction.inventory_items == null || purchaseTransaction.inventory_items.Count == 0)
                    return;

                updateBalanceSignal.Dispatch(purchaseTransaction.currency_balance, false);

            }
            else
            {
                Logger.Log("IAPService : Purchase failed", GameLoggerLevel.PURCHASE);
            }
        }

        void OnAndroidProductConsumed(BillingResult result)
        {
            AndroidInAppPurchaseManager.ActionProductConsumed -= OnAndroidProductConsumed;

            if (result.isSuccess)
            {
                Logger.Log("Product Consume Success: " + result.purchase.orderId, GameLoggerLevel.PURCHASE);
                // Removing the consumed SKU and recursing starts the next queued purchase. With
                // one SKU queued, the list empties and the guard ends the chain.
                pendingPurchases.Remove(result.purchase.SKU);
                ProcessPendingPurchases();
            }
            else
            {
                // Response codes 1 and -1005 fail without logging; other codes are logged and
                // shown in an Android dialog. After any failure the queue is not advanced, so the
                // remaining SKUs wait for the next product retrieval.
                if (result.response != 1 && result.response != -1005)
                {
                    Logger.Log("Product Consume Failed: code: " + result.response, GameLoggerLevel.PURCHASE);
                    AndroidMessage.Create("Product Consume Failed", result.message);
                }
            }
        }
    }
}
