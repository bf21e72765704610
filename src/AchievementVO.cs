/*
 * Plain data holders for an achievement: text, tags, group, tier, reward entry ids, prerequisite
 * events, achievements and products, a repeat count, begin and end times and a duration, with no
 * behavior.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class AchievementVO : IIdentifiable
	{
		public string name;
		public string description;
		public List<string> tag_ids;
		public string group_id;
		public int tier;
		public List<string> reward_entry_ids;
		public List<AchievementPrerequisiteEventVO> prerequisite_events;
		public List<string> prerequisite_achievement_ids;
		public List<AchievementPrerequisiteProductVO> prerequisite_product_requirements;
		public int repeat;
		public long date_begin;
		public long date_end;
		public double duration;
		public string id{ get; set; }
	}
	
	/// <summary>
	/// Pairs one event_id with a total count.
	/// </summary>
	public class AchievementPrerequisiteEventVO
	{
		public string event_id;
		public int total;
	}
	
	public class AchievementPrerequisiteProductVO
	{
		public string catalog_product_id;
		public int quantity;
		private bool consume_on_claim;
	}
}
