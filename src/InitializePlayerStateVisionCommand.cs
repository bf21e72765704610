/*
 * Resets a player's fog-of-war vision at the start of a match. It sets up the layers from the
 * current match's fog setting and grid, marks every tile visible in the Vision layer and clears
 * the sticky and blind spots. It then computes the starting range of each non-building unit that
 * stands on a tile. The Path layer keeps the false values written by Setup.
 */
namespace RalveZa
{
    using strange.extensions.command.impl;

    public class InitializePlayerStateVisionCommand : Command
    {
        [Inject] public ICurrentMatchService currentMatchService { get; set; }
        [Inject] public GridModel paramGrid { get; set; }
        [Inject] public PlayerStateModel paramPlayerState { get; set; }
        [Inject] public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }

        public override void Execute()
        {
            TileModelCollection allMapTilesCloned = paramGrid.GetAllTiles();
            TileModelCollection allVisibleTiles = new TileModelCollection();

            MatchModel currentMatch = currentMatchService.currentMatch;

            // allVisibleTiles ends up holding the same tiles as allMapTilesCloned.
            allVisibleTiles.AddRange(allMapTilesCloned);

            // Setup uses the current match's grid, while the tiles written below come from the
            // injected paramGrid.
            paramPlayerState.vision.Setup(currentMatch.settings.useFow, currentMatch.map.grid);
            paramPlayerState.vision.UpdateTiles(allVisibleTiles, FogOfWarVision.VisionGroup.Vision, true);
            paramPlayerState.vision.UpdateTiles(allMapTilesCloned, FogOfWarVision.VisionGroup.StickySpots, false);
            paramPlayerState.vision.UpdateTiles(allMapTilesCloned, FogOfWarVision.VisionGroup.BlindSpots, false);

            foreach (UnitModel unitModel in paramPlayerState.units)
            {
                if (unitModel.isBuilding) { continue; }
                if (unitModel.currentTile == null) continue;
                // Ranges are generated from the unit's current tile with 0 as the third argument;
                // units without a tile keep their old range.
                unitModel.activeRange = this.unitRangeGenerator.GetRangePaths(unitModel, unitModel.currentTile, 0);
            }
        }
    }
}
