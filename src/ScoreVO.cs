/*
 * Holds one leaderboard entry, with an alliance name read from its items and a helper that fills
 * in placeholder data.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
	public class ScoreVO
	{
		public string turbo_user_id;
		public string name;
		public string photo_url;
		public int score;

		public List<ItemVO> items;

		public ScoreVO()
		{
		}

		/// <summary>
		/// Returns the data of the first item tagged with the alliance category, or null when there
		/// are no items or none carries that tag.
		/// </summary>
		public string allianceName
		{
			get
			{
				if (items == null || items.Count == 0)
				{
					return null;
				}

				foreach (ItemVO item in items)
				{
					if (item.tag_ids != null && item.tag_ids.Count > 0 && item.tag_ids.Contains(InventoryCategory.ALLIANCE.id))
					{
						return item.data;
					}
				}
				return null;
			}
		}

		public void DummyScore(string turbo_user_id, string name, int score)
		{
			string[] achievementPhotoUrls 			= { "achievement_generic", 
														"crafting_complete", 
														"mission_complete", 
														"pvp_battle_complete", 
														"pvp_battle_win", 
														"pvp_turn_complete" };

			this.turbo_user_id 					= turbo_user_id;
			this.name 							= name;
			// score%6 cycles through the photos: score 7 gives index 1, "crafting_complete".
			this.photo_url 						= "UI/achievements/" + achievementPhotoUrls[score%6];
			this.score 							= score;
		}

	}
}
