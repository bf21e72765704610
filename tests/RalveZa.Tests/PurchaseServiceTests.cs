using System.Collections.Generic;
using Xunit;

namespace RalveZa.Tests
{
	public class PurchaseServiceTests
	{
		[Fact]
		public void APaymentBeyondTheBalanceIsRefused()
		{
			UserModel user = new UserModel { softBalance = 100, hardBalance = 5 };
			PurchaseService purchaseService = new PurchaseService { userModel = user };

			Assert.False(purchaseService.ValidatePayment(new Dictionary<string, int> { { CurrencyType.CURRENCY_SOFT, 101 } }));
			// Each currency is checked against its own balance: 20 soft fits the 100 held, but 6
			// hard is over the 5 held, so the whole payment is refused.
			Assert.False(purchaseService.ValidatePayment(new Dictionary<string, int> { { CurrencyType.CURRENCY_SOFT, 20 }, { CurrencyType.CURRENCY_HARD, 6 } }));
			// Paying exactly the balance passes.
			Assert.True(purchaseService.ValidatePayment(new Dictionary<string, int> { { CurrencyType.CURRENCY_SOFT, 100 }, { CurrencyType.CURRENCY_HARD, 5 } }));
		}

		[Fact]
		public void AReceiptPaymentIsLeftToTheServer()
		{
			PurchaseService purchaseService = new PurchaseService { userModel = new UserModel() };

			// A receipt amount is not compared with any balance.
			Assert.True(purchaseService.ValidatePayment(new Dictionary<string, int> { { CurrencyType.RECEIPT_DEV, 12345 } }));
		}
	}
}
