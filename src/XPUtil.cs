using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// How the level-up rewards look: the cell prefab and label colour of each reward type, and the
	/// image of each reward.
	/// </summary>
	public static class XPUtil
	{
		/// <summary>
		/// Folder of the reward cell prefabs, one per reward type, named after the type in lower
		/// case (e.g. "currency_soft"), with "default" for types that have none.
		/// </summary>
		private const string REWARD_PREFAB_PATH = "Prefabs/UI/LevelUpRewards/";

		public static GameObject PrefabForRewardType(LevelUpRewardType rewardType)
		{
			GameObject prefab = Resources.Load<GameObject>(REWARD_PREFAB_PATH + rewardType.ToString().ToLowerInvariant());
			if (prefab == null)
			{
				prefab = Resources.Load<GameObject>(REWARD_PREFAB_PATH + LevelUpRewardType.DEFAULT.ToString().ToLowerInvariant());
			}
			return prefab;
		}

		/// <summary>
		/// Currency rewards use the currency's text colour, others white.
		/// </summary>
		public static Color ColorForRewardType(LevelUpRewardType rewardType)
		{
			switch (rewardType)
			{
				case LevelUpRewardType.CURRENCY_SOFT:
					return CurrencyType.CURRENCY_SOFT.textColor;
				case LevelUpRewardType.CURRENCY_HARD:
					return CurrencyType.CURRENCY_HARD.textColor;
				default:
					return Color.white;
			}
		}

		/// <summary>
		/// A unit reward gives its unit's portrait id (isPortrait true, loaded from the bundles);
		/// a currency reward gives the currency texture in Resources. Other rewards give an empty
		/// path and keep the image of their prefab.
		/// </summary>
		public static string ResourcePathForRewardType(LevelUpRewardViewData data, out bool isPortrait)
		{
			isPortrait = false;
			switch (data.rewardType)
			{
				case LevelUpRewardType.UNIT:
					isPortrait = true;
					return data.rewardItemKey;
				case LevelUpRewardType.CURRENCY_SOFT:
					return CurrencyType.CURRENCY_SOFT.texturePath;
				case LevelUpRewardType.CURRENCY_HARD:
					return CurrencyType.CURRENCY_HARD.texturePath;
				default:
					return string.Empty;
			}
		}
	}
}
