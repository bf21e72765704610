/*
 * Holds matches keyed by match_id, giving lookup by id or by position; adding a duplicate match_id
 * throws ArgumentException.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace RalveZa
{
    public class MatchCollection : KeyedCollection<string, MatchVO>
    {
        public MatchCollection() 
        {
        }

        protected override string GetKeyForItem(MatchVO item)
        {
            return item.match_id;
        }

        public MatchVO GetMatch(string id)
        {
            return this[id];
        }

        public MatchVO GetMatch(int index)
        {
            return this[index];
        }
    }
}
