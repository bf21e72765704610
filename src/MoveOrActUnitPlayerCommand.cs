/*
 * Runs the shared first half of move-or-act commands. Execute resolves the unit by uid, records
 * its start tile, moves it along the stored path tiles and collects loot on the final tile. It
 * then signals that the unit finished its moves and hands the same result object to the subclass's
 * Execute. That result is kept in resultForUndo, which the private helpers fill as they go, so it
 * must exist before UpdateUnitLocation runs.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalveZa {
    public abstract class BaseMoveOrActUnitPlayerCommand : BasePlayerCommand {

        public int selectedUnitUid { get; private set; }
        public List<int> pathUids { get; private set; }
        public bool isCeoDeploy { get; private set; }

        protected BaseMoveOrActUnitPlayerCommand() {
        }

        /// <summary>
        /// A null path means the unit acts in place: no tiles are resolved, its active path is
        /// cleared, and no movement aura deltas or funds are recorded.
        /// </summary>
        public void InitMovement(int unit, List<int> path = null, bool isCeoDeploy = false) {
            selectedUnitUid = unit;
            pathUids = path;
            this.isCeoDeploy = isCeoDeploy;
        }
    }

    public abstract class MoveOrActUnitPlayerCommand<TResultType> : BaseMoveOrActUnitPlayerCommand where TResultType : MoveOrActCommandResult, new() {

        [Inject]public IUnitModelFactory unitModelFactor { get; set;}
        [Inject]public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }
        [Inject]public UnitFinishedAllMovesSignal unitFinishedAllMovesSignal { get; set; }
        [Inject]public IAuraService auraService { get; set; }

        public TResultType resultForUndo {
            get;
            private set;
        }

        public override IPlayerCommandResult Execute(MatchModel match) {
            UnitModel selectedUnit = unitModelFactor.GetModel(selectedUnitUid);

            // initialLocation is taken before UpdateUnitLocation changes currentTile, so it is the
            // tile the unit started from.
            resultForUndo = new TResultType() {
                initialLocation = selectedUnit.currentTile,
                isCeoDeploy = isCeoDeploy
            };

            UpdateUnitLocation(match, selectedUnit);
            resultForUndo.unit = selectedUnit;
            resultForUndo.path = selectedUnit.activePath;
            unitFinishedAllMovesSignal.Dispatch(selectedUnit, false);

            // The subclass receives the same object held in resultForUndo, so deltas appended
            // through either name land in one list.
            return Execute(match, resultForUndo);
        }

        protected abstract TResultType Execute(MatchModel match, TResultType result);

        private void UpdateUnitLocation(MatchModel match, UnitModel selectedUnit) {
            if (pathUids == null) {
                selectedUnit.activePath = null;
                return;
            }

            //reset unit movememnt variables
            TileModelCollection path = new TileModelCollection();
            // Tile uids are resolved in order, so the last uid gives the destination tile.
            foreach (int tileUid in pathUids) {
                TileModel tile = match.map.grid.GetTileByUid(tileUid);
                path.AddTile(tile);
            }

            selectedUnit.activePath = path;
            // The old tile is cleared only when it still points at this unit, so a tile that holds
            // another unit is left untouched.
            if (selectedUnit.currentTile != null && selectedUnit.currentTile.unit == selectedUnit) {
                selectedUnit.currentTile.unit = null;
            }

            TileModel startTile = selectedUnit.currentTile;
            // Three deltas are appended in a fixed order that the visuals index by: 0 turns the
            // aura off at the start tile, 1 is the move from startTile, and 2 turns it back on at
            // the destination.
            resultForUndo.auraVisualDeltas.Add(auraService.SetAuraActive(selectedUnit, false));
            selectedUnit.currentTile = path.Last();
            selectedUnit.currentTile.unit = selectedUnit;
            resultForUndo.auraVisualDeltas.Add(auraService.UnitMoved(selectedUnit, startTile));
            resultForUndo.auraVisualDeltas.Add(auraService.SetAuraActive(selectedUnit, true));
            // Range is recomputed from the new tile.
            selectedUnit.activeRange = unitRangeGenerator.GetRangePaths(selectedUnit, selectedUnit.currentTile);

            CollectLootFromPath(selectedUnit, path, match);
        }

        private void CollectLootFromPath(UnitModel unit, TileModelCollection path, MatchModel match) {
            // Both funds start equal, so the visuals show no change when nothing is picked up. For
            // example, with 100 funds and loot worth 50, initial stays 100 and final becomes 150.
            resultForUndo.initialPlayerFunds = unit.owner.funds;
            resultForUndo.finalPlayerFunds = unit.owner.funds;
            //can this unit collect loot?
            var collectComponent = unit.GetComponent<LootComponentModel>();
            if (collectComponent == null) {
                return;
            }
            //did the unit collect any of the loot from the path?
            TileModel finalTile = path.Last();
            LootModel lootOnTile = finalTile.loot;
            if (lootOnTile != null) {
                unit.owner.funds += lootOnTile.vo.funds;
                unit.owner.stats.Looted(lootOnTile.vo.funds);
                resultForUndo.finalPlayerFunds += lootOnTile.vo.funds;
                resultForUndo.collectedLoot = lootOnTile;
                // The loot is removed from the match and unlinked from its tile, but its reference
                // stays in collectedLoot for the pickup visuals.
                match.state.loot.Remove(lootOnTile);
                lootOnTile.currentTile.loot = null;
            }
        }
    }
}
