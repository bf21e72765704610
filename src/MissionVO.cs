/*
 * Describes a mission by its text, map, visual and match settings ids, reward entries,
 * prerequisite missions and products, repeat count, required stars, tags and a string-keyed
 * integer price.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class MissionVO : IIdentifiable
	{
		#region IIdentifiable Variables

		public string 		id { get; set; }
		
		#endregion

		public string name;
		public string description;
		public string map_id;
		public string visual_id;
		public string match_settings_id;
		public List<string> reward_entry_ids;
		public List<string> prerequisite_completed_mission_ids;
		public List<string> prerequisite_product_requirements;
		public int repeat;
		public int num_stars_required;
		public List<string> tag_ids;
		public Dictionary<string, int> price;	
	}
}
