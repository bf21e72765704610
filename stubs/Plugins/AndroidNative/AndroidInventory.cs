// Plain stand-in for Stan's Assets Android Native's billing inventory (global namespace): the products retrieveProducDetails returned and the purchases owned; nothing is owned unless a test set a purchase with AndroidInAppPurchaseManager.TestSetPurchase.
using System.Collections.Generic;

public class AndroidInventory
{
	private readonly Dictionary<string, GooglePurchaseTemplate> purchases;

	internal AndroidInventory(Dictionary<string, GooglePurchaseTemplate> purchases)
	{
		this.purchases = purchases;
		products = new List<GoogleProductTemplate>();
	}

	public List<GoogleProductTemplate> products { get; private set; }

	public bool IsProductPurchased(string SKU)
	{
		return SKU != null && purchases.ContainsKey(SKU);
	}

	/// <summary>The owned purchase of this product, or null.</summary>
	public GooglePurchaseTemplate GetPurchaseDetails(string SKU)
	{
		GooglePurchaseTemplate purchase;
		if (SKU != null && purchases.TryGetValue(SKU, out purchase))
		{
			return purchase;
		}
		return null;
	}

	/// <summary>The retrieved product with this SKU, or null.</summary>
	public GoogleProductTemplate GetProductDetails(string SKU)
	{
		foreach (GoogleProductTemplate product in products)
		{
			if (product.SKU == SKU)
			{
				return product;
			}
		}
		return null;
	}
}
