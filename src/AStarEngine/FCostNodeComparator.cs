/*
 * Orders A* nodes by ascending f, so a sort puts the lowest total cost first; nodes with equal f
 * compare as 0.
 */
using System.Collections.Generic;

namespace RalveZa.AStarEngine
{
    public class FCostNodeComparator<T> : IComparer<AStarNode<T>>
    {
        public FCostNodeComparator()
        {
        }

        public int Compare(AStarNode<T> a, AStarNode<T> b)
        {
            return a.f == b.f ? 0 :a.f < b.f ? -1 : 1;
        }
    }
}
