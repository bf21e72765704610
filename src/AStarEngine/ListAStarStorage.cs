/*
 * Holds the open and closed sets of an A* search as plain lists. The open list is re-sorted with
 * the comparer after every add, so its first element is the cheapest node as of the last sort, and
 * RemoveCheapestOpenNode takes it from there. Membership checks and lookups scan the lists with
 * the nodes' Equals, which compares wrapped objects.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.AStarEngine
{
    public class ListAStarStorage<T> : IAStarStorage<T>
    {
        private readonly List<AStarNode<T>> openList;
        private readonly List<AStarNode<T>> closedList;
        private readonly IComparer<AStarNode<T>> comparer;
        
        public ListAStarStorage( IComparer<AStarNode<T>> comparer = null)
        {
            // With no comparer given, nodes are ordered by ascending f.
            this.comparer = comparer ?? new FCostNodeComparator<T>();
            openList = new List<AStarNode<T>>();
            closedList = new List<AStarNode<T>>();
        }

        public void Reset()
        {
            openList.Clear();
            closedList.Clear();
        }

        public void AddToOpenList(AStarNode<T> node)
        {
            node.listPosition = AStarListPosition.Opened;
            openList.Add(node);
            // List.Sort is not stable, so nodes with equal f may swap places. A node whose f
            // changes after it is added keeps its position until the next add re-sorts the list.
            openList.Sort(comparer);
        }

        public void AddToClosedList(AStarNode<T> node)
        {
            node.listPosition = AStarListPosition.Closed;
            closedList.Add(node);
        }

        public void RemoveFromClosedList(AStarNode<T> node)
        {
            // listPosition stays Closed; only list membership changes.
            closedList.Remove(node);
        }

        public AStarNode<T> RemoveCheapestOpenNode()
        {
            if (openList.Count == 0)
            {
                return null;
            }
            var cheapestNode = openList[0];
            openList.Remove(cheapestNode);
            return cheapestNode;
        }

        public bool IsInOpenList(AStarNode<T> node)
        {
            return openList.Contains(node);
        }

        public bool IsInClosedList(AStarNode<T> node)
        {
            return closedList.Contains(node);
        }

        public AStarNode<T> FindInOpenList(AStarNode<T> node)
        {
            return openList.FirstOrDefault(existingNode => existingNode.Equals(node));
        }

        public AStarNode<T> FindInClosedList(AStarNode<T> node)
        {
            return closedList.FirstOrDefault(existingNode => existingNode.Equals(node));
        }
        
        
    }
}
