/*
 * Wraps a search-space object with the bookkeeping an A* search keeps per node: its list position,
 * the costs h, g and f, and a parent link for walking a path back. Equality and hashing use only
 * the wrapped object. A fresh wrapper around an equal object therefore matches a node already held
 * in the storage lists.
 */
using System;
using System.Collections.Generic;

namespace RalveZa.AStarEngine
{
    public class AStarNode<T>
    {
        public AStarNode(T associatedObject)
        {
            listPosition = AStarListPosition.Unchecked;
            h = 0;
            g = 0;
            // Until a search sets f, this large starting value sorts the node after any node with
            // a smaller f under FCostNodeComparator.
            f = 1.7014117e+38f;
            parent = null;
            this.associatedObject = associatedObject;
        }

        public AStarListPosition listPosition { get; set; }
        public float h { get; set; }
        public float g { get; set; }
        public float f { get; set; }
        public AStarNode<T> parent { get; set; }
        public T associatedObject { get; private set; }
        protected bool Equals(AStarNode<T> other)
        {
            return EqualityComparer<T>.Default.Equals(associatedObject, other.associatedObject);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != this.GetType()) return false;
            return Equals((AStarNode<T>) obj);
        }

        public override int GetHashCode()
        {
            return EqualityComparer<T>.Default.GetHashCode(associatedObject);
        }
        
        public override string ToString()
        {
            return associatedObject.ToString();
        }

    }
}
