/*
 * Declares a loot-collected signal whose parameter object records the collecting player, the loot,
 * and funds before and after.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class LootCollectedSignalParams
    {
        public PlayerStateModel collectedByPlayer;
        public LootModel loot;
        public int initialFunds;
        public int finalFunds;

    }

    public class LootCollectedSignal : Signal<LootCollectedSignalParams>
    {

    }
}
