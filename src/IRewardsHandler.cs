/*
 * Declares a callback that receives an item id and a long quantity.
 */
namespace RalveZa
{
    public interface IRewardsHandler
    {

        void HandleRewards(string itemId, long itemQuantity);

    }
}
