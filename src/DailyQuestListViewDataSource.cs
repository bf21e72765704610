/*
 * Turns daily quests into cells that show their state, catalog name and description, goal progress
 * and currency reward. The output is then padded with blank cells so the list shows at least
 * NUM_DAILY_QUESTS rows. The quest service supplies the catalog text. The XP service decides
 * whether a reward is soft or hard currency.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class DailyQuestListViewDataSource : DefaultListViewDataSource<QuestVO, DailyQuestCellInfo, DailyQuestCellView>
    {
        /// <summary>
        /// This is the minimum number of rows the list shows. It is padded up to this count, but
        /// longer inputs are not cut down to it.
        /// </summary>
        private static int NUM_DAILY_QUESTS = 3;

        [Inject]
        public IQuestService questService { get; set; }

        [Inject]
        public IXPService xpService { get; set; }

        public override List<DailyQuestCellInfo> TransformInputToOutputData(List<QuestVO> input)
        {
            var outputList = new List<DailyQuestCellInfo>();

            foreach (var questVO in input)
            {
                var cellInfo = new DailyQuestCellInfo();
                cellInfo.questVO = questVO;
                // This sets the starting state from the viewed flag. A fulfilled quest overwrites
                // it with the completed state further down.
                cellInfo.questState = questVO.viewed ? DailyQuestState.QuestStateInProgressAlreadyViewed : DailyQuestState.QuestStateInProgressUnread;

                // When the quest id is missing from the catalog, the cell keeps its default name
                // and description and only a warning is logged.
                var questData = questService.QuestCatalog();
                if (questData.ContainsKey(questVO.id))
                {
                    cellInfo.name = questService.QuestCatalog()[questVO.id].name;
                    cellInfo.description = questService.QuestCatalog()[questVO.id].description;
                }
                else
                {
                    Logger.Warn("Quest ID is not found in the quest catalog :" + questVO.id);
                }

                if (questVO.isQuestProgressFulfilled)
                {
                    cellInfo.questState = DailyQuestState.QuestStateCompleted;
                }

                // Each pass overwrites goal and progress. A quest with several goals therefore
                // shows whichever goal pair is enumerated last, and its progress is read from
                // progress_tracked under the same key.
                foreach (var pair in questVO.progress_goals)
                {
                    cellInfo.goal = pair.Value;
                    cellInfo.progress = questVO.progress_tracked[pair.Key];
                }

                // Only the first record of each reward entry is read, and an entry whose first
                // record is null is skipped. The quantity is set before the type check, so an
                // unrecognized reward type keeps the quantity but not the currency type.
                foreach (var rewards in questVO.reward_records)
                {
                    var rewardRecord = rewards[0]; //Reward should always be just one record
                    if (rewardRecord == null)
                    {
                        continue;
                    }
                    LevelUpRewardViewData rewardData = xpService.RewardDataForProduct(rewardRecord.id, rewardRecord.quantity);
                    cellInfo.rewardCurrencyQuantity = rewardRecord.quantity;
                    if (rewardData.rewardType == LevelUpRewardType.CURRENCY_SOFT)
                    {
                        cellInfo.rewardCurrencyType = CurrencyType.CURRENCY_SOFT;
                    }
                    else if (rewardData.rewardType == LevelUpRewardType.CURRENCY_HARD)
                    {
                        cellInfo.rewardCurrencyType = CurrencyType.CURRENCY_HARD;
                    }
                    else
                    {
                        Logger.Error("Unknown currency reward for a daily quest: " + questVO.id);
                    }
                }

                outputList.Add(cellInfo);
            }

            // fill blanks to make sure you always get certain number of cells
            for (int i = input.Count; i < NUM_DAILY_QUESTS; i++)
            {
                // With one quest in the input, the loop runs for i = 1 and i = 2 and adds two
                // blank cells to reach three. With three or more quests it adds nothing.
                outputList.Add(new DailyQuestCellInfo()); // blank cell
            }

            return outputList;
        }
    }
}
