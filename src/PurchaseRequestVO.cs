/*
 * Turns the client's purchase data into the body of a "purchase" call. PurchaseEntryData gathers
 * the shop entry, product records, payment amounts, catalog versions, handlers and an optional
 * store receipt. The request copies what the server needs and rewrites the payment map as strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {
	[Serializable]
	public class PurchaseEntryData {
		public string shopEntryId;
		public List<ProductRecordVO> productRecords;
		public Dictionary<string, int> payment;
		public string productCatalogVersion;
		public string tagCatalogVersion;
		public IPurchasableHandler purchasableHandler;
		public IRewardsHandler rewardsHandler;
		public string receipt;
		public int quantity;

		/// <summary>
		/// Starts with empty product and payment collections, so callers can add to them directly.
		/// </summary>
		public PurchaseEntryData() {
			this.productRecords = new List<ProductRecordVO>();
			this.payment = new Dictionary<string,int>();
		}
	}

	public class PurchaseRequestVO : NetworkRequestVO<PurchaseResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "purchase"; } }
		override public RequiresSessionToken requiresSessionToken { get { return RequiresSessionToken.Always; } }
		
		public string shop_entry_id;
		public List<string> product_ids;
		public Dictionary<string,string> payment;
		public string product_catalog_version;
		public string tag_catalog_version;
		public int quantity;

		public PurchaseRequestVO(PurchaseEntryData data) {
			this.shop_entry_id = data.shopEntryId;
			this.product_catalog_version = data.productCatalogVersion;
			this.tag_catalog_version = data.tagCatalogVersion;
			this.quantity = data.quantity;
			// Only the record ids are sent. A null record list sends null.
			this.product_ids = data.productRecords != null ? data.productRecords.Select(record => record.id).ToList() : null;
			this.payment = new Dictionary<string, string>();

			// With a receipt, payment holds only the receipt: under RECEIPT_APPLE if data.payment
			// has that key, otherwise under RECEIPT_GOOGLE. If neither key is present, an error is
			// logged and payment stays empty. Without a receipt, each amount becomes a string, so
			// {"gold": 50} is sent as {"gold": "50"}.
			if (!String.IsNullOrEmpty(data.receipt)) {
				if (data.payment.ContainsKey(CurrencyType.RECEIPT_APPLE)) {
					this.payment.Add(CurrencyType.RECEIPT_APPLE, data.receipt);
				} else if (data.payment.ContainsKey(CurrencyType.RECEIPT_GOOGLE)) {
					this.payment.Add(CurrencyType.RECEIPT_GOOGLE, data.receipt);
				} else {
					Logger.Error("PurchaseRequestData : Could not find appropriate store for receipt");
				}
			} else {
				foreach (var pair in data.payment) {
					this.payment.Add(pair.Key, pair.Value.ToString());
				}
			}
		}
	}
}
