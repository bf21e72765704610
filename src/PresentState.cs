/*
 * Enumerates presentation states; Null is an alias of Uninitialized, so both equal 0, the default.
 */
namespace RalveZa
{
    public enum PresentState
    {
        Uninitialized,
        Started,
        Presenting,
        Presented,
        Hiding,
        Hidden,
        Destroying,
        Null = Uninitialized
    }
}
