using UnityEngine;

namespace RalveZa{
	public enum LevelUpRewardLevelTier {

		/// <summary>
		/// Whether a reward belongs to the current level or the next one.
		/// </summary>
		CURRENT,
		NEXT
	}

	public enum LevelUpRewardType {

		DEFAULT,
		FEATURE,
		CURRENCY_SOFT,
		CURRENCY_HARD,
		UNIT,
		CEOBAY
	}

	/// <summary>
	/// One reward cell of the level-up and profile screens. rewardItemKey is the feature tag or the
	/// product id behind the reward; the rewardType picks the cell prefab and its image.
	/// </summary>
	public class LevelUpRewardViewData
	{
		public string title;
		public string rewardItemKey;
		public LevelUpRewardType rewardType;
		public LevelUpRewardLevelTier rewardLevelTier;
	}
    
}
