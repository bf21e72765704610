using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Summary of purpose: given two tiles on the grid, and some unit passing through it, determine the path from start to goal (or end to finish),
    /// via iterative dynamic pathing, or dijkstra's algorithm.
    ///
    /// Find valid paths, or find a path that is smart meaning it's smarter than the user's moves--which usually means:
    /// 1. determines if an enemy unit can be passed through by pathing through another friendly unit
    /// 2. determines if we can stop on a friendly unit</summary>
    public interface ISwfPathfinder
    {
        /// <summary>
        /// Initializes the dependency injected Pathfinding service with the grid and its tiles, including their terrain and movement cost for any friendly unit,
        /// so that it can be manipulated and worked on when determining a path.
        /// </summary>
        void Init(GridModel grid);

        /// <summary>
        /// FindValidPath keeps to legal moves; FindSmartPath may pass through friendly units and
        /// check whether the unit can stop on them.
        /// </summary>
        SwfPath FindValidPath(TileModel start, TileModel goal, UnitModel unit);

        SwfPath FindSmartPath(TileModel start, TileModel goal, UnitModel unit);

        /// <summary>
        /// Path that ignores movement points, before any trimming.
        /// </summary>
        SwfPath RawPath(TileModel start, TileModel goal, UnitModel unit);
    }
}
