/*
 * Carries one match's settings as public lists and flags, with a constructor that gives every list
 * an empty instance, a copy constructor, and an equality test. The copy constructor builds new
 * lists, so adding or removing entries on a copy leaves the source lists alone. The elements
 * inside those lists, and the pve_reward dictionary, are the same objects in both instances.
 * Equals compares only part of the data, while GetHashCode hashes id, so id must be set before an
 * instance is hashed.
 */
using System;
using System.Collections.Generic;

namespace RalveZa
{
    public class MatchSettingsVO : IIdentifiable
    {
        public string id { get; set; }
        public string type;

        public List<string> trigger_ids;
        public List<int> funds_initial;
        public List<int> funds_income;
        public bool fow;
        public string weather;
        public string ai;
        public List<LootGroupVO> loot_groups;
        public List<UnitLocationVO> units_initial;
        public List<Dictionary<string, List<string>>> unit_class_ids_allowed;
        public List<string> objective_ids;
        public List<PlayerMatchSettingsVO> playerMatchSettings;
        public bool points_scoring;
        public bool unit_loot_drop;
        public string staticMatchData;
        public int points_hto;
        public Dictionary<string, int> pve_reward;
        public const string LATEST_VERSION_KEY = "match_settings_version";
        public const int LATEST_VERSION_VALUE = 1;

        // Constructor
        public MatchSettingsVO()
        {
            trigger_ids = new List<string>();
            funds_initial = new List<int>();
            funds_income = new List<int>();
            loot_groups = new List<LootGroupVO>();
            units_initial = new List<UnitLocationVO>();
            objective_ids = new List<string>();
            playerMatchSettings = new List<PlayerMatchSettingsVO>();

            unit_class_ids_allowed = new List<Dictionary<string, List<string>>>();
        }

        /// <summary>
        /// Every list on original must be non-null, since the List copy constructor throws on null;
        /// a source built by the parameterless constructor meets this.
        /// </summary>
        public MatchSettingsVO(MatchSettingsVO original)
        {
            id = original.id;
            type = original.type;
            trigger_ids = new List<string>(original.trigger_ids);
            funds_initial = new List<int>(original.funds_initial);
            funds_income = new List<int>(original.funds_income);
            fow = original.fow;
            weather = original.weather;
            ai = original.ai;
            loot_groups = new List<LootGroupVO>(original.loot_groups);
            units_initial = new List<UnitLocationVO>(original.units_initial);
            // The outer list is new, but each dictionary, and the lists inside it, is shared with
            // original.
            unit_class_ids_allowed = new List<Dictionary<string, List<string>>>(original.unit_class_ids_allowed);
            objective_ids = new List<string>(original.objective_ids);
            playerMatchSettings = new List<PlayerMatchSettingsVO>(original.playerMatchSettings);
            points_scoring = original.points_scoring;
            unit_loot_drop = original.unit_loot_drop;
            points_hto = original.points_hto;
            pve_reward = original.pve_reward;
        }

        /// <summary>
        /// Compares, in order, the first funds_initial entry, fow, weather, then trigger_ids and
        /// objective_ids element by element, where order matters; every other field is ignored.
        /// Example: trigger ids [a,b] and [b,a] are unequal, while funds_initial [100,5] and
        /// [100,9] are equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // Also returns false for null, since a null reference is not a MatchSettingsVO.
            if (!(obj is MatchSettingsVO))
            {
                return false;
            }

            MatchSettingsVO original = obj as MatchSettingsVO;

            // An empty funds_initial list only matches another empty one.
            if ((funds_initial.Count > 0) != (original.funds_initial.Count > 0)
                || (funds_initial.Count > 0 && funds_initial[0] != original.funds_initial[0]))
            {
                return false;
            }

            if (fow != original.fow)
            {
                return false;
            }

            if (weather != original.weather)
            {
                return false;
            }

            // Checking the counts first keeps the indexed loop below from running past the end of
            // the shorter list.
            if (trigger_ids.Count != original.trigger_ids.Count)
            {
                return false;
            }

            for (int i = 0; i < trigger_ids.Count; i++)
            {
                if (trigger_ids[i] != original.trigger_ids[i])
                {
                    return false;
                }
            }

            if (objective_ids.Count != original.objective_ids.Count)
            {
                return false;
            }

            for (int i = 0; i < objective_ids.Count; i++)
            {
                if (objective_ids[i] != original.objective_ids[i])
                {
                    return false;
                }
            }

            return true;

        }

        public override int GetHashCode()
        {
            // Throws if id is null.
            return id.GetHashCode();
        }
    }
}
