/*
 * Signal carrying a ClaimAchievementResponseVO to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ClaimAchievementResponseSignal : Signal<ClaimAchievementResponseVO>
    {
    }
}
