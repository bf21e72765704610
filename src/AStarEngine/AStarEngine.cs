using System.Collections.Generic;

namespace RalveZa.AStarEngine
{
    /// <summary>
    /// The A* search: expands the open node of lowest f = g + h until the search space says a node
    /// is the goal, then walks the parents back to the start.
    /// </summary>
    public class AStarEngine<T, P>
    {
        private readonly IAStarStorage<T> storage;

        public AStarEngine(IAStarStorage<T> storage = null)
        {
            this.storage = storage ?? new ListAStarStorage<T>();
        }

        /// <summary>
        /// Returns the search space's path from the start to the goal, start and goal included; the
        /// path of an empty list when the goal cannot be reached.
        /// </summary>
        public P RunAStar(T initialNode, IAStarSearchSpaceInformation<T, P> searchSpace)
        {
            storage.Reset();

            AStarNode<T> start = new AStarNode<T>(initialNode);
            start.g = 0;
            start.h = searchSpace.GetHeuristicDistance(initialNode, true);
            start.f = start.g + start.h;
            storage.AddToOpenList(start);

            AStarNode<T> current;
            while ((current = storage.RemoveCheapestOpenNode()) != null)
            {
                if (searchSpace.IsAStarFinished(current.associatedObject))
                {
                    return searchSpace.CreatePath(BuildPath(current));
                }

                storage.AddToClosedList(current);

                foreach (T neighbor in searchSpace.GetNeighbors(current.associatedObject))
                {
                    AStarNode<T> probe = new AStarNode<T>(neighbor);
                    float g = current.g + searchSpace.GetCost(current.associatedObject, neighbor);

                    AStarNode<T> closed = storage.FindInClosedList(probe);
                    if (closed != null)
                    {
                        if (g >= closed.g)
                        {
                            continue;
                        }
                        // A cheaper way to a closed node reopens it.
                        storage.RemoveFromClosedList(closed);
                        Open(closed, current, g);
                        continue;
                    }

                    AStarNode<T> opened = storage.FindInOpenList(probe);
                    if (opened != null)
                    {
                        if (g < opened.g)
                        {
                            opened.parent = current;
                            opened.g = g;
                            opened.f = g + opened.h;
                        }
                        continue;
                    }

                    probe.h = searchSpace.GetHeuristicDistance(neighbor, false);
                    Open(probe, current, g);
                }
            }

            return searchSpace.CreatePath(new List<T>());
        }

        private void Open(AStarNode<T> node, AStarNode<T> parent, float g)
        {
            node.parent = parent;
            node.g = g;
            node.f = g + node.h;
            storage.AddToOpenList(node);
        }

        private static List<T> BuildPath(AStarNode<T> goal)
        {
            List<T> path = new List<T>();
            for (AStarNode<T> node = goal; node != null; node = node.parent)
            {
                path.Add(node.associatedObject);
            }
            path.Reverse();
            return path;
        }
    }
}
