/*
 * Body of the "quest" call: the quest item id, an action map and a payment map.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class QuestRequestVO : NetworkRequestVO<QuestResponseVO> {
		override public int version { get { return 1; } }
		override public string method { get { return "quest"; } }
		override public RequiresSessionToken requiresSessionToken {get { return RequiresSessionToken.Always; }}

		public string item_id;
		public Dictionary<string, string> actions = new Dictionary<string, string>();
		public Dictionary<string, int> payment = new Dictionary<string, int>();

		/// <summary>
		/// With only an item id, actions and payment are sent as the empty maps from the field
		/// initializers.
		/// </summary>
		public QuestRequestVO(string itemId) {
			this.item_id = itemId;
		}

		/// <summary>
		/// The given maps replace the defaults, so a null argument is sent as null.
		/// </summary>
		public QuestRequestVO(string itemId, Dictionary<string, string> actions, Dictionary<string, int> payment) {
			this.item_id = itemId;
			this.actions = actions;
			this.payment = payment;
		}
	}
}
