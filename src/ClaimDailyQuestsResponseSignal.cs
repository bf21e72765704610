/*
 * Signal carrying a ClaimAchievementResponseVO, the same payload type as achievement claims.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class ClaimDailyQuestsResponseSignal : Signal<ClaimAchievementResponseVO>
    {
    }
}
