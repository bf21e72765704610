/*
 * Requests one gacha pull for an item id and receives inventory items, the currency balance and
 * updated items. A session token is always required.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class GachaResponseVO : NetworkResponseVO {
		public List<ItemVO> inventory_items;
		public List<ItemVO> currency_balance;
		public List<ItemVO> updated_inventory_items;
	}
	
	public class GachaRequestVO : NetworkRequestVO<GachaResponseVO>
	{		
		public string 		item_id;

		/// <summary>
		/// The id is escaped on the way in, so item_id holds the escaped form.
		/// </summary>
		public GachaRequestVO(string itemId)
		{
			this.item_id = Escape(itemId);
		}

		#region implemented abstract members of NetworkRequestVO
		
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "gacha"; }
		}
		
		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}
		
		#endregion
	}
}
