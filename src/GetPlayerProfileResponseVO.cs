/*
 * Reply to getplayerprofile: the target player's name, photo URL and level, plus lists of their
 * units, matches and achievements.
 */
using System.Collections.Generic;

namespace RalveZa {
	public class GetPlayerProfileResponseVO : NetworkResponseVO {
		public string target_turbo_user_id;
		public string target_name;
		public string target_photo_url;
		public int target_level;
		public List<ItemVO> target_units;
		public List<MatchVO> target_matches;
		public List<AchievementResponseVO> target_achievements;


		public GetPlayerProfileResponseVO() {
		}

	}
}
