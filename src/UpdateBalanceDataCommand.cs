/*
 * Updates the user's soft and hard balances from a list of currency items without touching any
 * view. Each quantity is added when useIncrement is set and overwrites the balance otherwise;
 * items are classified by their first tag, and other tags are ignored.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace RalveZa {
	public class UpdateBalanceDataCommand : Command {
		[Inject]
		public List<ItemVO> balance { get; set; }

		[Inject]
		public bool useIncrement { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		public override void Execute() {
			foreach(ItemVO itemVO in balance) {
				if(itemVO.tag_ids[0] == CurrencyType.CURRENCY_SOFT) {
					userModel.softBalance = useIncrement ? itemVO.quantity + userModel.softBalance : itemVO.quantity;
				} else if(itemVO.tag_ids[0] == CurrencyType.CURRENCY_HARD) {
					userModel.hardBalance = useIncrement ? itemVO.quantity + userModel.hardBalance : itemVO.quantity;
				}
			}
		}
	}
}
