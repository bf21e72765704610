using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Checks a payment against the user's soft and hard balances, and sends purchases to the
	/// server's "purchase" method. What a purchase grants (balance, rewards, inventory) is left to
	/// the caller's handler.
	/// </summary>
	public class PurchaseService : IPurchaseService
	{
		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		public void RequestPurchase(PurchaseEntryData purchaseEntryData, PurchaseResponseHandler onPurchaseResponseHandler)
		{
			PurchaseRequestVO requestVO = new PurchaseRequestVO(purchaseEntryData);
			requestVO.onSuccess = (PurchaseResponseVO responseVO) =>
			{
				Logger.Log("PurchaseService : purchase of " + purchaseEntryData.shopEntryId + " succeeded", GameLoggerLevel.PURCHASE);
				if (onPurchaseResponseHandler != null)
				{
					onPurchaseResponseHandler(responseVO, true);
				}
			};
			requestVO.onFailure = (PurchaseResponseVO responseVO) =>
			{
				string errorMessage = "return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method;
				messageService.ShowError(errorMessage);
				if (onPurchaseResponseHandler != null)
				{
					onPurchaseResponseHandler(responseVO, false);
				}
			};
			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// Soft and hard currency must each be covered by the user's balance. The other payment
		/// keys (store receipts, the dev receipt, real money) are not held by the client; the
		/// server checks them.
		/// </summary>
		public bool ValidatePayment(Dictionary<string, int> payment)
		{
			if (payment == null)
			{
				return true;
			}

			foreach (KeyValuePair<string, int> pair in payment)
			{
				long held;
				if (pair.Key == CurrencyType.CURRENCY_SOFT.id)
				{
					held = userModel.softBalance;
				}
				else if (pair.Key == CurrencyType.CURRENCY_HARD.id)
				{
					held = userModel.hardBalance;
				}
				else
				{
					continue;
				}

				if (pair.Value > held)
				{
					Logger.Log("PurchaseService : " + pair.Value + " " + pair.Key + " asked, " + held + " held", GameLoggerLevel.PURCHASE);
					return false;
				}
			}
			return true;
		}
	}
}
