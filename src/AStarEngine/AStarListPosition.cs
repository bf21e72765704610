namespace RalveZa.AStarEngine
{
    /// <summary>
    /// Which A* list a node is on.
    /// </summary>
    public enum AStarListPosition
    {
        Unchecked,
        Opened,
        Closed
    }
}
