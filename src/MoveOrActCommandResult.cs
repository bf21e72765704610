/*
 * Carries a move-or-act command's outcome to its visuals: the unit, its path and start tile, funds
 * before and after loot pickup, and aura deltas in the order commands append them. Its visuals are
 * reported as unable to run in parallel.
 */
using System.Collections.Generic;

namespace RalveZa {
    public class MoveOrActCommandResult : BasePlayerCommandResult {
        public UnitModel unit;
        public TileModelCollection path;
        public TileModel initialLocation;
        public int initialPlayerFunds;
        public int finalPlayerFunds;
        public LootModel collectedLoot;
        public bool isCeoDeploy;
        public List<AuraVisualDelta> auraVisualDeltas;

        public MoveOrActCommandResult() {
            auraVisualDeltas = new List<AuraVisualDelta>();
        }

        public override bool visualsCanRunInParallel {
            get {
                return false;
            }
        }
    }
}
