/*
 * Enumerates tab bar orientations and item transition styles, each with two values starting at 0.
 */
namespace RalveZa
{
    public enum TabBarLayout
    {
        TabBarLayoutVertical,
        TabBarLayoutHorizontal
    }

    public enum TabBarItemTransitionType
    {
        TransitionTypeSmooth,
        TransitionTypeInstant
    }
}
