/*
 * Declares the callback for an upgrade request, passing the transaction response and a success
 * flag.
 */
namespace RalveZa
{
    public delegate void UpgradeResponseHandler(UpgradeResponseVO upgradeTransaction, bool success);
}
