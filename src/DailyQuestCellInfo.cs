/*
 * Plain per-cell data that DailyQuestCellView.Init reads to fill its labels and visual state.
 */
using UnityEngine;

namespace RalveZa
{
	public class DailyQuestCellInfo
	{
		public QuestVO questVO;
		public DailyQuestState questState;
		public string name;
		public string description;
		public CurrencyType rewardCurrencyType;
		public int rewardCurrencyQuantity;
		public int progress;
		public int goal;
	}

}
