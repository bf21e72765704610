/*
 * Declares quests: daily and login quest lists, the current login quest, progress by quest id, a
 * daily-viewed tag, and a catalog of AchievementVO keyed by string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public interface IQuestService
    {
        void Init();
        List<QuestVO> DailyQuests();

        QuestVO CurrentLoginQuest();

        List<QuestVO> LoginQuests();

        /// <summary>
        /// Redeeming and purchasing both take an item id and an optional handler that defaults to
        /// null.
        /// </summary>
        void RedeemQuest(string itemId, QuestRedeemedHandler questRedeemedHandler = null);

        void PurchaseQuest(string itemId, QuestRedeemedHandler questRedeemedHandler = null);

        void QuestProgress(string questId);
        void SetDailyQuestsViewedTag();
        bool HasNewOrCompletedDailyQuest();

        Dictionary<string, AchievementVO> QuestCatalog();

        void UpdateQuests();
    }
}
