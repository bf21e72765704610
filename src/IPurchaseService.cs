/*
 * Declares purchase requests answered through a handler, plus a check of a payment given as
 * string-to-int amounts.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public interface IPurchaseService
    {
        void RequestPurchase(PurchaseEntryData purchaseEntryData, PurchaseResponseHandler onPurchaseResponseHandler);
        bool ValidatePayment(Dictionary<string, int> payment);
    }
}
