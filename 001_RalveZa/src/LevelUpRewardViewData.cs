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

    
}
