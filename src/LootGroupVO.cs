/*
 * Holds an id and a list of loot locations, which starts empty, not null.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class LootGroupVO
    {
        public string id;
        public List<LootLocationVO> loot_locations = new List<LootLocationVO>();

        public LootGroupVO()
        {

        }
    }
}
