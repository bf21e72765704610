/*
 * Defines the request that claims one achievement by id, along with the shapes of its reply. The
 * reply carries per-achievement totals, granted reward items, the new currency balance and changed
 * inventory items. A reward entry type with item id, type and quantity is declared alongside.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class AchievementResponseVO {
		public string achievement_id;
		public int total;
	}

	public class RewardsResponseVO {
		public string item_id;
		public string type;
		public int quantity;
	}

	/// <summary>
	/// Claim achievement response VO.
	/// </summary>
	public class ClaimAchievementResponseVO : NetworkResponseVO {
		public List<AchievementResponseVO> achievements;
		public List<ItemVO> reward_items;
		public List<ItemVO> currency_balance;
		public List<ItemVO> updated_inventory_items;
	}

	/// <summary>
	/// Claim achievement request VO.
	/// </summary>
	public class ClaimAchievementRequestVO : NetworkRequestVO<ClaimAchievementResponseVO>
	{
		public string achievement_id;

		public ClaimAchievementRequestVO(string achievementId)
		{
			achievement_id = achievementId;
		}

		#region implemented abstract members of NetworkRequestVO

		/// <summary>
		/// Version, method name and token rule are what the base request type reads to send this
		/// call. Claiming always needs an active session token.
		/// </summary>
		public override int version {
			get { return 1; }
		}
		
		public override string method {
			get { return "claimachievement"; }
		}

		public override RequiresSessionToken requiresSessionToken
		{
			get { return RequiresSessionToken.Always; }
		}

		#endregion

	}
}
