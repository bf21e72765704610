using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// What BuyButtonConfigCommand needs to build a buy button in parentContainer: the currency
	/// shown, the price list (currency id to unit price), the shop entry and its products. A
	/// non-empty iapDisplayPrice is shown instead of the price. When inputToUse is given, the button
	/// takes that input instead of its own collider.
	/// </summary>
	public class BuyButtonData
	{
		public CurrencyType currencyType;
		public GameObject parentContainer;
		public Dictionary<string, int> price;
		public string shopEntryId;
		public List<ProductRecordVO> productRecords;
		public string iapDisplayPrice;
		public int quantity;
		public InputDetectable inputToUse;
		public bool showBackground;
		/// <summary>
		/// Kind of shop bundle the button buys, for buttons made by the shop views.
		/// </summary>
		public BundleType bundleType;

		public BuyButtonData(CurrencyType currencyType, GameObject parentContainer, Dictionary<string, int> price, string shopEntryId, List<ProductRecordVO> productRecords, string iapDisplayPrice, int quantity, InputDetectable inputToUse = null)
		{
			this.currencyType = currencyType;
			this.parentContainer = parentContainer;
			this.price = price;
			this.shopEntryId = shopEntryId;
			this.productRecords = productRecords;
			this.iapDisplayPrice = iapDisplayPrice;
			this.quantity = quantity;
			this.inputToUse = inputToUse;
			this.showBackground = true;
		}

		/// <summary>
		/// A shop bundle is bought once, so the quantity is 1.
		/// </summary>
		public BuyButtonData(CurrencyType currencyType, GameObject parentContainer, Dictionary<string, int> price, string shopEntryId, List<ProductRecordVO> productRecords, string iapDisplayPrice, BundleType bundleType, InputDetectable inputToUse = null)
			: this(currencyType, parentContainer, price, shopEntryId, productRecords, iapDisplayPrice, 1, inputToUse)
		{
			this.bundleType = bundleType;
		}
	}
}
