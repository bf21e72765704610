/*
 * Unloads a carried unit onto a tile after the base command has moved the carrier. When the target
 * tile already holds a unit, only unloadTileOccupied is set, and the unloaded unit and target stay
 * null in the result. Otherwise the unit leaves the carrier's component, is placed on the tile and
 * the carrier is marked moved. A delta turning on the unloaded unit's aura is then appended after
 * any movement deltas.
 */
using UnityEngine;

namespace RalveZa {
    public class UnloadUnitCommandResult : MoveOrActCommandResult {
        public TileModel unloadTileTarget;
        public UnitModel unloadedUnit;
        public bool unloadTileOccupied;
    }
    public class UnloadUnitPlayerCommand : MoveOrActUnitPlayerCommand<UnloadUnitCommandResult> {
        
        [Inject]public IUnitModelFactory unitModelFactory {get;set;}
        [Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]public TileHighlightsView tileHighlightsView { get; set; }

        public int unloadedUnitUid { get; private set; }
        public int unloadLocationUid { get; private set; }

        public UnloadUnitPlayerCommand Init(int unloaded, int location) {
            unloadedUnitUid = unloaded;
            unloadLocationUid = location;
            return this;
        }

        protected override UnloadUnitCommandResult Execute(MatchModel match, UnloadUnitCommandResult result) {
            // result.unit is the carrier, already moved along its path by the base Execute.
            UnitModel unitModelLoader = result.unit;
			UnitModel unitModelUnloaded = unitModelFactory.GetModel(unloadedUnitUid);
            TileModel unloadTileTarget = match.map.grid.GetTileByUid(unloadLocationUid);
            // If the target tile is occupied, nothing is unloaded; only the flag is set and the
            // result is returned.
            if (unloadTileTarget.unit != null) {
                result.unloadTileOccupied = true;
                tileHighlightsView.HideAllHighlights();
                return result;
            } else {
			    UnloadComponentModel loadedUnitComponent = unitModelLoader.GetComponent<UnloadComponentModel>();
			    loadedUnitComponent.UnloadUnit(unitModelUnloaded.uid);

                unitModelLoader.movedThisTurn = true;

			    // A unit still linked to a tile is unlinked from it before being placed.
			    if (unitModelUnloaded.currentTile != null) {
				    unitModelUnloaded.currentTile.unit = null;
			    }
			    unitModelUnloaded.currentTile = unloadTileTarget;
                unitModelUnloaded.currentTile.unit = unitModelUnloaded;
            }
			result.unloadTileTarget = unloadTileTarget;
			result.unloadedUnit = unitModelUnloaded;

            tileHighlightsView.HideAllHighlights();

            //add unload unit visual delta
            resultForUndo.auraVisualDeltas.Add(auraService.SetAuraActive(unitModelUnloaded, true));

            // When the unloaded unit has already moved this turn, the carrier's finished-moves
            // signal is dispatched again.
            if (unitModelUnloaded.movedThisTurn) {
                unitFinishedAllMovesSignal.Dispatch(unitModelLoader, false);
            }
            return result;
        }
    }
}
