/*
 * Signal carrying a DailyQuestOperationType and an AchievementVO to its listeners.
 */
using strange.extensions.signal.impl;

namespace RalveZa
{
    public class DailyQuestOperationSignal : Signal<DailyQuestOperationType, AchievementVO>
    {
    }
}
