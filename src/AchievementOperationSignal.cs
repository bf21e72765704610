/*
 * Signal carrying an AchievementOperationType and an AchievementVO to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class AchievementOperationSignal : Signal<AchievementOperationType, AchievementVO>
    {
    }
}
