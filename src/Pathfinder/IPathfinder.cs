namespace RalveZa.Pathfinder
{
    /// <summary>
    /// Finds a path of type P between two nodes of type T.
    /// </summary>
    public interface IPathfinder<T, P>
    {
        P FindPath(T initialNode, T goalNode);
    }
}
