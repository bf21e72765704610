/*
 * Loads the acting unit into the loader unit found by uid. It takes the loaded unit off the map
 * and marks it as moved. Then it signals that the loaded unit is finished.
 */
namespace RalveZa
{
    public class LoadUnitPlayerCommand : MoveOrActUnitPlayerCommand<LoadUnitCommandResult>
    {
        [Inject]
        public IUnitModelFactory unitModelFactory { get; set; }

        public int loaderUnitUid { get; private set; }

        public LoadUnitPlayerCommand Init(int loadedUnit)
        {
            this.loaderUnitUid = loadedUnit;
            return this;
        }

        protected override LoadUnitCommandResult Execute(MatchModel match, LoadUnitCommandResult result)
        {
            UnitModel loaderUnit = this.unitModelFactory.GetModel(loaderUnitUid);
            UnitModel capturedUnit = result.unit;
            TileModel loaderTile = loaderUnit.currentTile;

            // Removes the two entries starting at index 1, so the list must already hold at least
            // three. It then adds a delta that turns off the loaded unit's aura.
            result.auraVisualDeltas.RemoveRange(1, 2);
            result.auraVisualDeltas.Add(this.auraService.SetAuraActive(capturedUnit, false));

            loaderUnit.GetComponent<UnloadComponentModel>().LoadUnit(capturedUnit);

            // The loaded unit leaves its tile and has no tile afterwards, while the loader is
            // reseated on its own tile.
            capturedUnit.currentTile.unit = null;
            capturedUnit.currentTile = null;

            loaderUnit.currentTile = loaderTile;
            loaderUnit.currentTile.unit = loaderUnit;

            capturedUnit.movedThisTurn = true;
            result.loaderUnit = loaderUnit;

            this.unitFinishedAllMovesSignal.Dispatch(capturedUnit, false);

            return result;
        }
    }
}
