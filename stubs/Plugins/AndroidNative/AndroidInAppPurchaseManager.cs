// Plain stand-in for Stan's Assets Android Native's AndroidInAppPurchaseManager (global namespace): billing is not rebuilt and answers UNPAID. loadStore and retrieveProducDetails succeed (the added products come back, priceless, with no purchases), nothing is owned, purchase(sku) answers "billing unavailable" and consume(sku) "not owned"; only a test's own TestSetPurchase(sku) makes a purchase, which purchase(sku) then hands out and consume(sku) uses up. Every answer comes on the next frame.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AndroidInAppPurchaseManager
{
	internal const int RESPONSE_OK = 0;
	private const int RESPONSE_BILLING_UNAVAILABLE = 3;
	private const int RESPONSE_ITEM_NOT_OWNED = 8;

	/// <summary>Purchases set by tests, by SKU: the only purchases this stand-in knows.</summary>
	private static readonly Dictionary<string, GooglePurchaseTemplate> purchases = new Dictionary<string, GooglePurchaseTemplate>();
	private static int testOrderCount;
	private static AndroidInAppPurchaseManager instanceValue;

	private readonly List<string> productIds = new List<string>();

	public static event Action<BillingResult> ActionBillingSetupFinished;
	public static event Action<BillingResult> ActionRetrieveProducsFinished;
	public static event Action<BillingResult> ActionProductPurchased;
	public static event Action<BillingResult> ActionProductConsumed;

	private AndroidInAppPurchaseManager()
	{
		inventory = new AndroidInventory(purchases);
	}

	public static AndroidInAppPurchaseManager instance
	{
		get
		{
			if (instanceValue == null)
			{
				instanceValue = new AndroidInAppPurchaseManager();
			}
			return instanceValue;
		}
	}

	public AndroidInventory inventory { get; private set; }

	/// <summary>
	/// For tests only (nothing in the game or the stand-ins calls it): makes the store hold a paid, unconsumed purchase
	/// of this product, as if the player had bought it. The inventory then owns it, purchase(sku) answers success with it,
	/// and consume(sku) uses it up. No key or signature is made: the purchase's signature is empty.
	/// </summary>
	public static void TestSetPurchase(string sku)
	{
		testOrderCount++;
		GooglePurchaseTemplate purchase = new GooglePurchaseTemplate();
		purchase.SKU = sku;
		purchase.orderId = "test-order-" + testOrderCount;
		purchase.packageName = Application.bundleIdentifier;
		purchase.time = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		purchase.state = 0;
		purchase.developerPayload = string.Empty;
		purchase.token = "test-token-" + testOrderCount;
		purchase.signature = string.Empty;
		purchase.originalJson = System.Text.Json.JsonSerializer.Serialize(new Dictionary<string, object>
		{
			{ "orderId", purchase.orderId },
			{ "packageName", purchase.packageName },
			{ "productId", purchase.SKU },
			{ "purchaseTime", purchase.time },
			{ "purchaseState", purchase.state },
			{ "developerPayload", purchase.developerPayload },
			{ "purchaseToken", purchase.token }
		});
		purchases[sku] = purchase;
	}

	public void addProduct(string SKU)
	{
		if (!productIds.Contains(SKU))
		{
			productIds.Add(SKU);
		}
	}

	public void loadStore()
	{
		Answer(() => ActionBillingSetupFinished, "setup", new BillingResult(RESPONSE_OK, "Billing set up (plain stand-in: no store, nothing paid)", null));
	}

	public void retrieveProducDetails()
	{
		inventory.products.Clear();
		foreach (string id in productIds)
		{
			GoogleProductTemplate product = new GoogleProductTemplate();
			product.SKU = id;
			inventory.products.Add(product);
		}
		Answer(() => ActionRetrieveProducsFinished, "products", new BillingResult(RESPONSE_OK, "Products retrieved: " + productIds.Count, null));
	}

	public void purchase(string SKU)
	{
		GooglePurchaseTemplate purchase = inventory.GetPurchaseDetails(SKU);
		if (purchase != null)
		{
			Answer(() => ActionProductPurchased, "purchase", new BillingResult(RESPONSE_OK, "Purchased (set by a test)", purchase));
		}
		else
		{
			Answer(() => ActionProductPurchased, "purchase", new BillingResult(RESPONSE_BILLING_UNAVAILABLE, "Billing unavailable: there is no store here (plain stand-in, nothing is paid)", null));
		}
	}

	public void consume(string SKU)
	{
		GooglePurchaseTemplate purchase = inventory.GetPurchaseDetails(SKU);
		if (purchase != null)
		{
			purchases.Remove(SKU);
			Answer(() => ActionProductConsumed, "consume", new BillingResult(RESPONSE_OK, "Consumed", purchase));
		}
		else
		{
			Answer(() => ActionProductConsumed, "consume", new BillingResult(RESPONSE_ITEM_NOT_OWNED, "Item not owned: " + SKU, null));
		}
	}

	/// <summary>
	/// Raises the event on the next frame. Its handlers are read then, not now, so a handler added right after the call
	/// still gets the answer, as with the native plug-in.
	/// </summary>
	private static void Answer(Func<Action<BillingResult>> handlers, string what, BillingResult result)
	{
		NativeAnswerQueue.Post(delegate
		{
			Debug.Log("AndroidInAppPurchaseManager " + what + ": " + result.response + " " + result.message);
			Action<BillingResult> current = handlers();
			if (current != null)
			{
				current(result);
			}
		});
	}
}
