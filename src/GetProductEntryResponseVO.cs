/*
 * Reply to getproductentry: the matching entries, the currency balance and the two catalog
 * versions.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class GetProductEntryResponseVO : NetworkResponseVO {
		public List<ProductEntryVO> items;
		public List<ItemVO> currency_balance;
		public string product_catalog_version;
		public string tag_catalog_version;

		public GetProductEntryResponseVO() {
		}
	}
}
