/*
 * Applies a list of currency items to the user's soft and hard balances, either adding each
 * quantity or replacing the balance with it. If the user profile view is registered, it then
 * animates each changed balance from its old value. In replace mode, a currency absent from the
 * list is animated down and set to zero. The two flags record which currencies the list touched
 * and are reset at the end.
 */
using strange.extensions.command.impl;
using System.Collections.Generic;

namespace RalveZa {
	public class UpdateBalanceCommand : Command {
		private bool bCheckedSoftCurrency = false;
		private bool bCheckedHardCurrency = false;

		[Inject]
		public List<ItemVO> balance { get; set; }

		[Inject]
		public bool useIncrement { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		public override void Execute() {
			// Balances before the update, used as the start values of the animations.
			long currentSoftBalance = userModel.softBalance;
			long currentHardBalance = userModel.hardBalance;
			foreach(ItemVO itemVO in balance) {
				// Classifies each item by its first tag only. With useIncrement, a soft item of 50
				// on a balance of 100 gives 150; without it, the balance becomes 50.
				if(itemVO.tag_ids[0] == CurrencyType.CURRENCY_SOFT) {
					userModel.softBalance = useIncrement ? itemVO.quantity + userModel.softBalance : itemVO.quantity;
				} else if(itemVO.tag_ids[0] == CurrencyType.CURRENCY_HARD) {
					userModel.hardBalance = useIncrement ? itemVO.quantity + userModel.hardBalance : itemVO.quantity;
				}
			}

			// If the profile view isn't registered, balances are still updated but nothing is
			// animated, and unlisted currencies are not zeroed.
			if(!UINavigationController.viewMappingsDictionary.ContainsKey(UINavigationController.ViewIdToViewName(ViewId.USER_PROFILE))) {
				return;
			}

			UserProfileView userProfileView = UINavigationController.ViewByViewId(ViewId.USER_PROFILE).view.GetComponent<UserProfileView>();
			foreach(ItemVO itemVO in balance) {
				if(itemVO.tag_ids[0] == CurrencyType.CURRENCY_SOFT) {
					userProfileView.AnimateSoftCurrencyNumber(currentSoftBalance, userModel.softBalance);
					bCheckedSoftCurrency = true;
				} else if(itemVO.tag_ids[0] == CurrencyType.CURRENCY_HARD) {
					userProfileView.AnimateHardCurrencyNumber(currentHardBalance, userModel.hardBalance);
					bCheckedHardCurrency = true;
				}
			}

			// Takes case where we removed currency that wasn't listed in the Balance item arrray.
			if(!useIncrement) {
				if(!bCheckedSoftCurrency) {
					userProfileView.AnimateSoftCurrencyNumber(userModel.softBalance, 0);
					userModel.softBalance = 0;
				}

				if(!bCheckedHardCurrency) {
					userProfileView.AnimateHardCurrencyNumber(userModel.hardBalance, 0);
					userModel.hardBalance = 0;
				}
			}

			// Cleared so that a reused instance starts its next Execute with both flags false.
			bCheckedSoftCurrency = false;
			bCheckedHardCurrency = false;
		}
	}
}
