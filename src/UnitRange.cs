/*
 * Describes a unit's reach as two tile collections, one of tiles it can walk to and one of tiles
 * it can attack, plus a merged list that has a flag for each tile. The range checks accept x and
 * y, a Point2, or a tile; each form leads to an x and y comparison made by a linear scan, and a
 * null tile returns false.
 */
using System.Linq;
using System.Collections.Generic;
using RalveZa;

public class UnitRange
{
    public TileModelCollection walkableTiles { get; private set; }
    public TileModelCollection attackableTiles { get; private set; }
    public List<RangeTileModel> combinedTiles { get; private set; }

    public UnitRange(TileModelCollection walkableTiles, TileModelCollection attackableTiles) {
        this.walkableTiles = walkableTiles;
        this.attackableTiles = attackableTiles;

        // Union removes duplicates, so a tile that is both walkable and attackable appears once in
        // the combined list with both flags set.
        List<TileModel> combinedCollection = walkableTiles.Union(attackableTiles).ToList<TileModel>();

        combinedTiles = new List<RangeTileModel>();

        foreach (TileModel tile in combinedCollection) {
            // Every entry built here is marked visible and not hideable.
            combinedTiles.Add(new RangeTileModel(tile, IsLocationInMovementRange(tile), IsLocationInAttackRange(tile), true, false));
        }
    }

    public bool IsLocationInMovementRange(int x, int y)
    {
        // Matches by position, not by reference, so any TileModel at the same coordinates counts;
        // each call scans the whole collection.
        return walkableTiles.Any(delegate (TileModel node) {
            return node.position.x == x && node.position.y == y;
        });
    }

    public bool IsLocationInMovementRange(Point2 point)
    {
        return IsLocationInMovementRange(point.x, point.y);
    }

    public bool IsLocationInMovementRange(TileModel tile)
    {
        // A null tile returns false instead of reaching position.
        if (tile == null)
            return false;

        return IsLocationInMovementRange(tile.position);
    }

    public bool IsLocationInAttackRange(int x, int y)
    {
        return attackableTiles.Any(delegate (TileModel node) {
            return node.position.x == x && node.position.y == y;
        });
    }

    public bool IsLocationInAttackRange(Point2 point)
    {
        return IsLocationInAttackRange(point.x, point.y);
    }

    public bool IsLocationInAttackRange(TileModel tile)
    {
        if(tile == null)
            return false;
        
        return IsLocationInAttackRange(tile.position);
    }

    public bool IsLocationInRange(int x, int y)
    {
        // Example: a tile that is only attackable still returns true, because either range is
        // enough.
        return IsLocationInMovementRange(x, y) || IsLocationInAttackRange(x, y);
    }
    public bool IsLocationInRange(Point2 pos)
    {
        return IsLocationInRange(pos.x, pos.y);
    }
    public bool IsLocationInRange(TileModel tile)
    {
        if (tile == null)
            return false;
        
        return IsLocationInRange(tile.position);
    }

    /// <summary>
    /// True when any walkable tile is adjacent to the given tile, as judged by
    /// TileModel.IsAdjacent.
    /// </summary>
    public bool HasAdjacentWalkableTile(TileModel tile)
    {
        return walkableTiles.Any(delegate (TileModel walkableTile) {
            return walkableTile.IsAdjacent(tile);
        });
    }

    public override string ToString()
    {        
        // Reports only the number of walkable tiles.
        string output = "[UnitRange(" + walkableTiles.Count + ")]";
        return output;
    }
}

/// <summary>
/// Holds a tile with its flags, all set once in the constructor and read-only after that.
/// </summary>
public class RangeTileModel {
    public TileModel tile { get; private set; }
    public bool isWalkable { get; private set; }
    public bool isAttackable { get; private set; }
    public bool isVisible { get; private set; }
    public bool canHide { get; private set; }

    public RangeTileModel(TileModel tile, bool isWalkable, bool isAttackable, bool isVisible, bool canHide) {
        this.tile = tile;
        this.isWalkable = isWalkable;
        this.isAttackable = isAttackable;
        this.isVisible = isVisible;
        this.canHide = canHide;
    }
}
