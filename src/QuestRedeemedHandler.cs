/*
 * Declares the callback for quest redemption, passing the item balance list, the redeemed quest
 * and a success flag.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public delegate void QuestRedeemedHandler(List<ItemVO> balance, QuestVO redeemedQuest, bool success);
}
