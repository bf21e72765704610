/*
 * Adapts the A* engine to the pathfinder interface. One engine is created per pathfinder, and each
 * FindPath call runs it from the start node over the search-space information given at
 * construction.
 */
using RalveZa.AStarEngine;

namespace RalveZa.Pathfinder
{
    public class AStarPathfinder<T,P> : IPathfinder<T,P>
    {
        private readonly IAStarSearchSpaceInformation<T, P> searchSpaceInfo;
        private readonly AStarEngine.AStarEngine<T, P> aStarEngine;

        public AStarPathfinder(IAStarSearchSpaceInformation<T, P> iaMapSearchSpaceInfo)
        {
            searchSpaceInfo = iaMapSearchSpaceInfo;
            aStarEngine = new AStarEngine<T, P>();
        }

        public P FindPath(T initialNode, T goalNode)
        {
            return aStarEngine.RunAStar(initialNode, searchSpaceInfo);
        }
    }
}
