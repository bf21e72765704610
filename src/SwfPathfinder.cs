using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using RalveZa.Pathfinder;
using RalveZa;

/// <summary>
/// Unity view that finds paths with A*; Init must run before any search.
/// </summary>
public class SwfPathfinder : View, ISwfPathfinder
{
    [Inject]
    public IMovementCostDataProvider movementCostData { get; set; }

    private AStarPathfinder<TileModel, SwfPath> pathfinderAlgorithm;
    private PathfindingSearchSpaceInformation mapSearchSpace;

    //Any weird corner case logic for generating paths.
    public SwfPath FindValidPath(TileModel start, TileModel goal, UnitModel unit)
    {
        SwfPath bestSmartPath = FindSmartPath(start, goal, unit);

        if (bestSmartPath.isPathValid)
        {
            return bestSmartPath;
        }

        return null;
    }

    /// <summary>
    /// For a visible enemy goal, finds the cheapest valid path to a tile next to it; otherwise a
    /// plain path to the goal.
    /// </summary>
    public SwfPath FindSmartPath(TileModel start, TileModel goal, UnitModel unit)
    {
        SwfPath bestPath = null;

        bool goalIsEnemy = IsEnemyTile(goal, unit);

        //If the goal is an enemy, we need to make a path for all of the surrounding tiles and find the cheapest one.
        if (goalIsEnemy) {
            //Go around to all of the surrounding tiles, and get the cheapest path to them.
            var surroundingTiles = mapSearchSpace.grid.GetAdjacentTiles(goal.position);

            //Go tile by tile trying to get the shortest path.
            foreach (TileModel surroundingTile in surroundingTiles) {
                // A neighbouring tile is tried only if it is empty, not visible, or holds this
                // unit itself.
                if (surroundingTile.unit == null ||!unit.owner.IsTileVisible(surroundingTile) || surroundingTile.unit == unit) {
                    SwfPath rawPathToSurroundingTile = RawPath(start, surroundingTile, unit);

                    //If it'd cost less for us to get there, use this instead.                                   
                    if (bestPath == null || bestPath.totalCost > rawPathToSurroundingTile.totalCost) {
                        //If the path is not an empty path, and is valid within our range
                        if (rawPathToSurroundingTile.pathTiles.Count > 0 && rawPathToSurroundingTile.isPathValid) {
                            // The path must really end on that neighbour, and the unit must be
                            // allowed to stop there.
                            if (rawPathToSurroundingTile.isLastTileGoalTile && unit.CanEndMovementOnTile(rawPathToSurroundingTile.pathTiles.Last())) {
                                //Woo, low cost path...
                                bestPath = rawPathToSurroundingTile;
                            }
                        }
                    }
                }

            }
        }
        //If the goal is not an enemy, just make the raw path and use that.
        else {
            bestPath = RawPath(start, goal, unit);
        }

        //If there is no pathway there, we'll return an empty path.
        if (bestPath == null) {
            bestPath = new SwfPath(unit, mapSearchSpace.movementCostRelationships);
        }

        return bestPath;
    }

    /// <summary>
    /// Counts as an enemy only when the tile and the unit on it are both visible to this player.
    /// </summary>
    private bool IsEnemyTile(TileModel goal, UnitModel unit) {
        bool goalIsEnemy = goal.unit != null && goal.unit.IsEnemy(unit) && unit.owner.IsTileVisible(goal) && unit.owner.vision.IsUnitVisible(goal.unit);

        return goalIsEnemy;
    }

    //Just make a raw path like you'd expect.
    public SwfPath RawPath(TileModel start, TileModel goal, UnitModel unit)
    {
        // A goal on blocked terrain gives an empty path without running the search.
        UnitGroupMovementCostVO unitGroupMovementCost = mapSearchSpace.movementCostRelationships.GetCost(goal.terrain.id, unit.movementType);
        if (unitGroupMovementCost.movementCost == -1)
        {
            return new SwfPath(unit, mapSearchSpace.movementCostRelationships);
        }

        //Make tilemodelcollection
        TileModelCollection outputCollection = new TileModelCollection();

        //Illogical
        if (start == goal)
        {
            //Starting tile must be added here.            
            outputCollection.AddTile(start);

            return new SwfPath(outputCollection, goal, unit, mapSearchSpace.movementCostRelationships);
        }

        //Logical
        if (goal.IsAdjacent(start))
        {
            //Adjacent.
            outputCollection.AddTile(start);
            outputCollection.AddTile(goal);

            return new SwfPath(outputCollection, goal, unit, mapSearchSpace.movementCostRelationships);
        }

        // The search space is shared, so the unit and goal must be set again before every search.
        mapSearchSpace.UpdateInfo(unit, goal);

        return pathfinderAlgorithm.FindPath(start, goal);
    }

    public void Init(GridModel grid)
    {
        mapSearchSpace = new PathfindingSearchSpaceInformation(movementCostData, grid);

        pathfinderAlgorithm = new AStarPathfinder<TileModel, SwfPath>(mapSearchSpace);
    }
}
