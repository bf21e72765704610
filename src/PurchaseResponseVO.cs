/*
 * Reply to purchase: inventory items, the currency balance and updated inventory items.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class PurchaseResponseVO : NetworkResponseVO {
		public List<ItemVO> inventory_items;
		public List<ItemVO> currency_balance;
		public List<ItemVO> updated_inventory_items;

		public PurchaseResponseVO() {
		}
	}
}
