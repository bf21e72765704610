/*
 * Declares one callback that re-enables a purchase view.
 */
namespace RalveZa
{
    public interface IPurchasableHandler
    {
        void ReenablePurchaseView();
    }
}
