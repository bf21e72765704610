/*
 * Reply to the match calls: the matches plus inventory lists. currency_balance starts as an empty
 * list rather than null.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa {
	public class MatchResponseVO : NetworkResponseVO  {
		public List<MatchVO> matches;
		public List<ItemVO> inventory_items;
		public List<ItemVO> updated_inventory_items;

		public List<ItemVO> currency_balance = new List<ItemVO>(); // Backwards compatibility.
	}
}
