using System.Collections.Generic;
using System.Linq;
using RalveZa.UnitRangeSystem;
using RalveZa;

/// <summary>
/// Range search space that turns stored path costs into walkable and attackable tiles for the
/// current unit.
/// </summary>
public class UnitRangeSearchSpaceInformation : MapSearchSpaceInfo, IRangeSearchSpaceInformation<TileModel, UnitRange>
{
    public UnitRangeSearchSpaceInformation(IMovementCostDataProvider movementCostRelationships, GridModel grid, UnitModel unit = null)
        : base(movementCostRelationships, grid, unit) {}

    //IRangeSearchSpace interface.
    List<TileModel> IRangeSearchSpaceInformation<TileModel, UnitRange>.GetNeighbors(TileModel currentNode)
    {
        return GetNeighbors(currentNode);
    }

    float IRangeSearchSpaceInformation<TileModel, UnitRange>.GetCost(TileModel currentNode, TileModel neighbor)
    {
        return GetCost(currentNode, neighbor);
    }

    public UnitRange CreateUnitRange(int unitRange, List<TileModel> tilesInRange, MapNodeCostStorage<TileModel> mapNodeCosts)
    {
        TileModelCollection walkableTiles = GetWalkableTiles(unitRange, tilesInRange, mapNodeCosts);
        TileModelCollection attackableTiles = GetAttackableTiles(walkableTiles, mapNodeCosts);

        return new UnitRange(walkableTiles, attackableTiles);
    }

    /// <summary>
    /// Keeps tiles whose stored cost is within the budget; with a budget of 3, a tile costing
    /// exactly 3 is kept.
    /// </summary>
    private TileModelCollection GetWalkableTiles(int unitRange, List<TileModel> tilesInRange, MapNodeCostStorage<TileModel> mapNodeCosts)
    {
        TileModelCollection walkableTiles = new TileModelCollection();

        foreach (TileModel tile in tilesInRange)
        {
            float tileCost = mapNodeCosts.GetStoredCost(tile);
            //If it's under our limit, let's make it walkable.
            if (tileCost <= unitRange)
            {
                //If it's not a visible enemy, we should add it as a walkable tile.
                if (tile.unit == null || !tile.unit.IsEnemy(unit) || !unit.owner.vision.IsUnitVisible(tile.unit))
                {
                    walkableTiles.AddTile(tile);
                }
            }
        }
        return walkableTiles;
    }

    //This makes a list of things that the unit can do something with.  It is based off of first determining where it can walk, moving those tiles to the center
    //  of the range, then finding where all of the tiles can be hit by that unit.
    private TileModelCollection GetAttackableTiles(TileModelCollection walkableTiles, MapNodeCostStorage<TileModel> mapNodeCosts)
    {
        // The mapNodeCosts argument is not used when working out attack range.
        TileModelCollection attackableTiles = new TileModelCollection();

        //First we need to determine which tiles would be in range as if it's attacking from where it's currently standing
        foreach (AttackComponentModel attackComponent in unit.GetAttackComponents())
        {
            TileModelCollection attackableFromCurrentTile = grid.GetTilesInRange(unit.currentTile.position, attackComponent.range);
            attackableTiles.AddRangeUnique(attackableFromCurrentTile);
        }

        //Determine anything that would be in range from the tiles that the unit could walk on.
        foreach (AttackComponentModel attackComponent in unit.GetAttackComponents()) {
            // Only attacks marked usable after moving reach out from the other walkable tiles.
            if (attackComponent.canMoveAndAct) {
                foreach (TileModel walkableTile in walkableTiles) {
                    //Tiles have units need to respect fog of war, so we don't check them.
                    if (walkableTile.unit == null || !unit.owner.IsTileVisible(walkableTile)) {
                        TileModelCollection attackableFromWalkableTiles = grid.GetTilesInRange(walkableTile.position, attackComponent.range);
                        attackableTiles.AddRangeUnique(attackableFromWalkableTiles);
                    }
                }
            }
        }
        
        // The result is copied into a new collection before it is returned.
        return new TileModelCollection(attackableTiles.ToList());
    }

    protected override bool CanAddTile(TileModel from, TileModel tileToAdd)
    {
        // A missing movement group is only logged; the cost lookup below still runs.
        if(!movementCostRelationships.GetItemData(tileToAdd.terrain.id).ContainsKey(unit.movementType))
        {
            Logger.Error("CanAddTile : Could not find movement group : " + unit.movementType);
        }

        UnitGroupMovementCostVO unitGroupMovementCost = movementCostRelationships.GetCost(tileToAdd.terrain.id, unit.movementType);
        if (unitGroupMovementCost.movementCost == -1)
        {
            return false;
        }

        bool tileIsVisible = tileToAdd.unit != null && unit.owner.IsTileVisible(tileToAdd);
        bool enemyTileVisible = tileIsVisible && tileToAdd.unit.IsEnemy(unit) && unit.owner.vision.IsUnitVisible(tileToAdd.unit);

        //Can't path through visible enemies.
        if (enemyTileVisible)
            return false;

        return true;
    }
}
