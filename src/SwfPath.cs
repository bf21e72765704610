/*
 * Holds a unit's path as ordered tiles, with a total cost summed from each tile's terrain cost for
 * the unit's movement type. The unit's current tile costs nothing. A null or empty tile list sets
 * the cost to INVALID_PATH_COST, and a path counts as valid only when its cost is not that value
 * and does not exceed the unit's move points.
 */
using System.Linq;
using RalveZa;

public class SwfPath
{
    public const int INVALID_PATH_COST = -1;

    public UnitModel associatedUnit { get; private set; }

    public TileModelCollection pathTiles { get; private set; }

    public int totalCost { get; private set; }

    /// <summary>
    /// Example: with 5 move points, a cost of 4 is valid and a cost of 6 is not, and so is an empty
    /// path with cost -1.
    /// </summary>
    public bool isPathValid { get { return totalCost != INVALID_PATH_COST && totalCost <= associatedUnit.movePoints; } }

    public bool isLastTileGoalTile { get; private set; }

    private readonly IMovementCostDataProvider movementCostRelationships;

    public SwfPath(TileModelCollection path, TileModel goalTile, UnitModel unit, IMovementCostDataProvider movementCostRelationships)
    {
        this.movementCostRelationships = movementCostRelationships;

        associatedUnit = unit;

        if (path == null || path.Count == 0)
        {
            pathTiles = new TileModelCollection();
            totalCost = INVALID_PATH_COST;
            return;
        }
        else
        {
            pathTiles = path;
            // Compared by reference, so the path reaches the goal only when its last tile is that
            // same TileModel object.
            isLastTileGoalTile = pathTiles.Count > 0 && pathTiles.Last() == goalTile;

            RecalculateCosts();
        }

    }

    /// <summary>
    /// Builds an empty, invalid path; isLastTileGoalTile keeps its default of false.
    /// </summary>
    public SwfPath(UnitModel unit, IMovementCostDataProvider movementCostRelationships){
        pathTiles = new TileModelCollection();
        totalCost = INVALID_PATH_COST;

        this.movementCostRelationships = movementCostRelationships;

        associatedUnit = unit;
    }

    private void RecalculateCosts() {
        totalCost = 0;

        //Recalculate costs
        foreach (TileModel tile in pathTiles) {
            // Example: tiles [current, a terrain of cost 1, a terrain of cost 2] give 0 + 1 + 2 =
            // 3.
            UnitGroupMovementCostVO unitGroupCost = movementCostRelationships.GetCost(tile.terrain.id, associatedUnit.movementType);
            //We can't add the movement cost of the unit's starting tile.  They can already afford to move here.
            totalCost += (tile == associatedUnit.currentTile) ? 0 : unitGroupCost.movementCost;
        }
    }

    /// <summary>
    /// Replaces the tiles and sums the cost again, but leaves isLastTileGoalTile as it was.
    /// </summary>
    public void OverridePathTiles(TileModelCollection overrideTiles) {
        if (overrideTiles == null || overrideTiles.Count == 0) {
            pathTiles = new TileModelCollection();
            totalCost = INVALID_PATH_COST;
            return;
        }

        pathTiles = overrideTiles;

        RecalculateCosts();
    }
}
