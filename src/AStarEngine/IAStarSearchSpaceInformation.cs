using System.Collections.Generic;

namespace RalveZa.AStarEngine
{
    /// <summary>
    /// What the A* engine asks of the map it searches: neighbours and step costs, the estimate to
    /// the goal, whether a node is the goal, and how to turn the found nodes into a path.
    /// </summary>
    public interface IAStarSearchSpaceInformation<T, P>
    {
        List<T> GetNeighbors(T origin);

        float GetCost(T sourceNode, T destinationNode);

        /// <summary>
        /// Estimated remaining cost from the node to the goal; firstRun is true for the start node.
        /// </summary>
        float GetHeuristicDistance(T fromNode, bool firstRun);

        bool IsAStarFinished(T node);

        /// <summary>
        /// Builds the result from the nodes start to goal; an empty list when no path exists.
        /// </summary>
        P CreatePath(List<T> path);
    }
}
