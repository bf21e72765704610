/*
 * Level record: experience, level, feature unlock tags and reward entry ids.
 */
using System.Collections.Generic;

namespace RalveZa
{
	public class ExperienceVO 
	{
		public long experience;
		public List<string> feature_unlock_tag;
		public long level;
		public List<string> reward_entry_ids;
	}
}
