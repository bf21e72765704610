/*
 * Reply to grantxp: the xp and level figures, the currency balance and the inventory item lists.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class GrantXPResponseVO : NetworkResponseVO {
		public long xp;
		public long level;
		public List<ItemVO> currency_balance;
		public List<ItemVO> inventory_items;
		public List<ItemVO> updated_inventory_items;

		public GrantXPResponseVO() {
		}
	}
}
