/*
 * Wraps a match settings record, exposing the editable settings as properties. It keeps the
 * original record so that ToVO can rebuild a full record, merging the edits with the fields that
 * were not touched.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
	public class MatchSettingsModel
	{
		public MatchSettingsVO vo { get; private set; }

		public string id { get; private set; }

		public List<string> triggerIds { get; set; }

		public bool useFow { get; set; }

		public string weather { get; set; }

		public string ai { get; set; }

		public List<PlayerMatchSettingsModel> playerMatchSettings { get; private set; }

		public List<string> objectiveIds { get; private set; }
		
		public bool pointsScoring { get; set; }
		
		public bool unitLootDrop { get; set; }

		public MatchSettingsModel(MatchSettingsVO vo)
		{
			if (vo == null)
			{
				// A null record is rejected up front, since every assignment below reads from it.
				throw new ArgumentNullException("vo");
			}

			this.vo = vo;

			id = vo.id;
			// triggerIds refers to the same list as vo.trigger_ids, whereas objectiveIds gets its
			// own copy.
			triggerIds = vo.trigger_ids;
			useFow = vo.fow;
			weather = vo.weather;
			ai = vo.ai;
			objectiveIds = new List<string>(vo.objective_ids);
			// Wraps each player settings record in a new model, keeping the input order.
			playerMatchSettings = vo.playerMatchSettings.ConvertAll(playerSettVo => new PlayerMatchSettingsModel(playerSettVo));
			pointsScoring = vo.points_scoring;
			unitLootDrop = vo.unit_loot_drop;
		}

		/// <summary>
		/// Changes made to the playerMatchSettings models do not show up in the result, since its
		/// player list is copied from vo.
		/// </summary>
		public MatchSettingsVO ToVO()
		{
			// Editable fields come from this model, while the rest come from the original vo.
			// loot_groups and playerMatchSettings get a new list, but units_initial,
			// unit_class_ids_allowed and pve_reward are passed through as they are.
			return new MatchSettingsVO
			{
				id = vo.id,
				type = vo.type,
				trigger_ids = new List<string>(triggerIds),
				objective_ids = new List<string>(objectiveIds),
				funds_initial = vo.funds_initial,
				funds_income = vo.funds_income,
				fow = useFow,
				weather = weather,
				ai = ai,
				loot_groups = new List<LootGroupVO>(vo.loot_groups),
				units_initial = vo.units_initial,
				unit_class_ids_allowed = vo.unit_class_ids_allowed,
				playerMatchSettings = new List<PlayerMatchSettingsVO>(vo.playerMatchSettings),
				points_scoring = pointsScoring,
				unit_loot_drop = unitLootDrop,
				points_hto = vo.points_hto,
				pve_reward = vo.pve_reward
			};
		}
	}
}
