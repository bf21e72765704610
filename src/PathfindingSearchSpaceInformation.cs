/*
 * Adapts the shared tile search space to an A* engine that works on tiles and produces SwfPath
 * results. UpdateInfo must set the unit and goal tile before each search, because the heuristic,
 * the finish test and the neighbor filter all read them. Step costs and north/south/east/west
 * neighbors come from the base class, and CanAddTile decides which neighbors enter the search.
 * CreatePath wraps the finished tile list in an SwfPath, which works out its own total cost.
 */
using System;
using System.Collections.Generic;
using RalveZa.AStarEngine;
using RalveZa;

public class PathfindingSearchSpaceInformation : MapSearchSpaceInfo, IAStarSearchSpaceInformation<TileModel, SwfPath>
{
    private TileModel goalLocation;

    public PathfindingSearchSpaceInformation(IMovementCostDataProvider movementCostRelationships, GridModel grid, UnitModel unit = null)
        :base(movementCostRelationships, grid, unit) {}

    public void UpdateInfo(UnitModel unitToSet, TileModel goal)
    {
        UpdateUnit(unitToSet);
        goalLocation = goal;
    }

    //AStar interface
    float IAStarSearchSpaceInformation<TileModel, SwfPath>.GetCost(TileModel sourceNode, TileModel destinationNode)
    {
        return GetCost(sourceNode, destinationNode);
    }

    /// <summary>
    /// Estimates the remaining distance as the grid distance from the node to the goal tile set by
    /// UpdateInfo.
    /// </summary>
    public float GetHeuristicDistance(TileModel fromNode, bool firstRun)
    {
        return Point2.GridDistance(fromNode.position, goalLocation.position);
    }

    public bool IsAStarFinished(TileModel node)
    {
        // The search ends on the node that equals the goal tile, so UpdateInfo must be called
        // first or goalLocation is null here.
        return goalLocation.Equals(node);
    }

    List<TileModel> IAStarSearchSpaceInformation<TileModel, SwfPath>.GetNeighbors(TileModel origin)
    {
        return GetNeighbors(origin);
    }

    public SwfPath CreatePath(List<TileModel> path)
    {
        float totalCost = 0;
        path.ForEach(tile => totalCost += tile == unit.currentTile ? 0 : GetCost(null, tile));
        // The SwfPath constructor sums the tile costs again for the unit, so the result carries
        // the cost, the validity and whether the path ends on the goal.
        return new SwfPath(new TileModelCollection(path), goalLocation, unit, movementCostRelationships);
    }
    
    protected override bool CanAddTile(TileModel fromTile, TileModel tileToAdd)
    {
        // Terrain marked -1 for the unit's movement type can never be entered, so the tile is left
        // out of the search.
        UnitGroupMovementCostVO unitGroupMovementCost = movementCostRelationships.GetCost(tileToAdd.terrain.id, unit.movementType);
        if (unitGroupMovementCost.movementCost == -1)
        {
            return false;
        }

        bool tileIsGoal = tileToAdd == goalLocation;
        // True only when the tile holds a unit and the owner can see the tile, which keeps
        // fog-hidden units from shaping the path.
        bool tileIsVisible = tileToAdd.unit != null && unit.owner.IsTileVisible(tileToAdd);

        // Despite its name, this is true when the visible unit is not an enemy of the pathing
        // unit.
        bool enemyTile = tileIsVisible && !tileToAdd.unit.IsEnemy(unit);
        bool enemyTileVisible = tileIsVisible && tileToAdd.unit.IsEnemy(unit) && unit.owner.vision.IsUnitVisible(tileToAdd.unit);

        bool fromTileVisible = fromTile.unit != null && unit.owner.IsTileVisible(fromTile);

        //Can't path through visible enemies.
        if (enemyTileVisible)
            return false;

        // Only a visible non-enemy unit that can load the pathing unit sets this; otherwise a goal
        // tile holding a visible unit is rejected when the step comes from a tile that also holds
        // a visible unit.
        bool loadingEnemy = false;
        if (enemyTile)
            loadingEnemy = tileToAdd.unit.CanLoadUnit(unit);           //If we are loading a friendly then it's okay to path through them -- hack.

        //IS THERE A FRIENDLY UNIT ON HERE?
        if (tileIsGoal && !loadingEnemy && tileIsVisible && fromTileVisible)
            return false;

        return true;
    }
}
