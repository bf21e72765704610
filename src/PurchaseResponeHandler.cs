/*
 * Declares the callback for a purchase request, passing the transaction response and a success
 * flag.
 */
namespace RalveZa
{
    public delegate void PurchaseResponseHandler(PurchaseResponseVO purchaseTransaction, bool success);
}
