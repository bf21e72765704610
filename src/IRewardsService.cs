/*
 * Declares rewards and achievements: retrieving rewards by id, retrieving and claiming
 * achievements, listing available and claimed ones, tracking event counts, and progress as a float
 * or a formatted string.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public interface IRewardsService
    {

        void RetrieveRewards(List<string> rewardIds);

        void RetrieveAchievements();

        void ClaimAchievement(string achievement_id);

        List<AchievementVO> AvailableAchievements();

        List<AchievementVO> ClaimedAchievements();

        void TrackAchievementEvent(string eventId);

        int GetNumberOfEvents(string event_id);

        int TotalAchievementCount();
        float GetAchievementProgress(AchievementVO achievementVO);

        string GetFormattedAchievementProgress(AchievementVO achievementVO);
    }
}
