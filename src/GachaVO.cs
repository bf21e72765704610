/*
 * Gacha definition; implementing IIdentifiable lets keyed providers index it by id, and
 * valid_rewards lists RewardVO entries.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa
{
    public class GachaVO : IIdentifiable
    {
        public string id { get; set; }
        public string name;
        public string description;
        public List<string> tag_ids;
        public string group_id;
        public int reward_quantity;
        public List<RewardVO> valid_rewards;
    }
}
