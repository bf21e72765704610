/*
 * Declares XP: granting an amount through a handler, the balance last granted, a building XP
 * lookup, and level-up reward view data.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public interface IXPService
    {
        Dictionary<string, ItemVO> buildingXPLookup { get; }

        void Init();

        void GrantXP(long xpAmount, XPGrantedHandler onXPGrantedHandler);

        LevelUpRewardViewData RewardDataForProduct(string rewardItem, int quantity);

        List<ItemVO> GetLastGrantedBalance();
    }
}
