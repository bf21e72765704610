namespace RalveZa.AStarEngine
{
    /// <summary>
    /// The open and closed sets of one A* search.
    /// </summary>
    public interface IAStarStorage<T>
    {
        void Reset();

        void AddToOpenList(AStarNode<T> node);
        void AddToClosedList(AStarNode<T> node);
        void RemoveFromClosedList(AStarNode<T> node);

        /// <summary>
        /// Takes the open node of lowest f off the open list; null when the list is empty.
        /// </summary>
        AStarNode<T> RemoveCheapestOpenNode();

        bool IsInOpenList(AStarNode<T> node);
        bool IsInClosedList(AStarNode<T> node);

        AStarNode<T> FindInOpenList(AStarNode<T> node);
        AStarNode<T> FindInClosedList(AStarNode<T> node);
    }
}
