using System.Collections.Generic;
using System.Linq;
using RalveZa;

/// <summary>
/// Shared tile costs and neighbours for the A* search and the range search; subclasses decide which
/// tiles may be entered.
/// </summary>
public abstract class MapSearchSpaceInfo
{
    // This is the maximum cost of any path.  There is no valid path through terrain with this movement cost to account for this terrain.  
    public const float UNWALKABLE_COST = 5000f;

    public IMovementCostDataProvider movementCostRelationships { get; private set; }
    public GridModel grid { get; private set; }

    protected UnitModel unit;

    public MapSearchSpaceInfo(IMovementCostDataProvider movementCostRelationships, GridModel grid, UnitModel unit = null)
    {
        this.movementCostRelationships = movementCostRelationships;
        this.grid = grid;
        this.unit = unit;
    }

    public void UpdateUnit(UnitModel unit) {
        this.unit = unit;
    }

    //How much is it to move from one tile to another tile
    public float GetCost(TileModel sourceNode, TileModel destinationNode)
    {
        // Both searches call UpdateUnit before each search, since costs depend on the unit's
        // movement type.
        if (unit == null)
        {
            Logger.Error("Unit is not set!");
            return UNWALKABLE_COST;
        }

        // Only the destination terrain counts; the source tile is never read, which is why callers
        // may pass null.
        if (!movementCostRelationships.ContainsKey(destinationNode.terrain.id))
        {
            Logger.Error("There is no movement cost associated with terrain type '" + destinationNode.terrain.id + "'");
            return UNWALKABLE_COST;
        }
        
        UnitGroupMovementCostVO unitGroupMovementCost = movementCostRelationships.GetCost(destinationNode.terrain.id, unit.movementType);
        // A cost of -1 for this movement type marks the terrain as blocked.
        if (unitGroupMovementCost.unitGroup == unit.movementType && unitGroupMovementCost.movementCost == -1)
        {
            return UNWALKABLE_COST;
        }

        //It cost 1 to move somewhere.  this should never happen, force to 1.
        if (unitGroupMovementCost.movementCost < 1)
        {
            Logger.Warn("Cost for '" + unit + "' to traverse '" + destinationNode.terrain.id +"' is " + unitGroupMovementCost.movementCost);
            return 1;
        }

        return unitGroupMovementCost.movementCost;
    }

    //This is gonna be the hot loop.  This just needs to return the north south east west points on the grid.  Grid itself doesn't care about 
    //  diagonals or whatever you need to do
    public List<TileModel> GetNeighbors(TileModel origin)
    { 
        List<TileModel> newTiles = new List<TileModel>();

        //Get non diagonal spots
        if (origin.position.y > 0)                  AddTile(origin, origin.position + Point2.north, newTiles);
        if (origin.position.y < grid.gridHeight - 1)AddTile(origin, origin.position + Point2.south, newTiles);
        if (origin.position.x > 0)                  AddTile(origin, origin.position + Point2.west, newTiles);
        if (origin.position.x < grid.gridWidth - 1) AddTile(origin, origin.position + Point2.east, newTiles);

        return newTiles;
    }

    protected void AddTile(TileModel origin, Point2 pos, List<TileModel> tiles)
    {
        //Tile Model can't be added to Search Space since it's a PathModel.  This means we need to check tiles for units and build the list here.
        var tile = grid.GetTileAt(pos);
        if(CanAddTile(origin, tile))
            tiles.Add(tile);
    }

    protected abstract bool CanAddTile(TileModel fromTile, TileModel tileToAdd);
}
