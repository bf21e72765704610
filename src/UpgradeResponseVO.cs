/*
 * Reply to upgrade: items, updated and deleted inventory items, and the currency balance.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class UpgradeResponseVO : NetworkResponseVO {
		public List<ItemVO> items;
		public List<ItemVO> updated_inventory_items;
		public List<ItemVO> deleted_inventory_items;
		public List<ItemVO> currency_balance;

		public UpgradeResponseVO() {
		}
	}
}
