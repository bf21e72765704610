/*
 * Defines four named match types as static instances, and each one registers itself in a static id
 * lookup and in the all list as it is built. The constructor creates both collections on first use
 * because the instances are built by static field initializers, which run in textual order. _all
 * is declared after the instances and must keep having no initializer, or it would be reset to a
 * fresh list after they were added.
 */
using System.Collections.Generic;

namespace RalveZa {
    public class MatchType {
        public MatchType(string id, string name)
        {
            if (idDict == null)
            {
                idDict = new Dictionary<string, MatchType>();
            }

            if (_all == null)
            {
                _all = new List<MatchType>();
            }
            _all.Add(this);

            this.id = id;
            this.name = name;
            this.enumType = GetMatchTypeEnum(id);
        }

        private static Dictionary<string, MatchType> idDict;

        private string _id;

        public string id
        {
            get
            {
                return _id;
            }
            set {
                _id = value;
                // Dictionary.Add throws on a duplicate or null id, so an id can be assigned once
                // and must be unique among all instances.
                idDict.Add(value, this);
            }
        }

        private string _name;

        public string name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        private MatchTypeEnum _enumType;

        public MatchTypeEnum enumType
        {
            get
            {
                return _enumType;
            }
            set
            {
                _enumType = value;
            }
        }

        public static MatchType GetById(string id)
        {
            MatchType result = null;
            // Returns null for an unknown id.
            idDict.TryGetValue(id, out result);
            return result;
        }

        public static MatchType PVP = new MatchType("pvp", "Player vs Player");
        public static MatchType PNP = new MatchType("pnp", "Pass and Play");
        public static MatchType PVE = new MatchType("pve", "Player vs Environment");
        public static MatchType CPU = new MatchType("cpu", "Player vs CPU");

        private static List<MatchType> _all;

        public static List<MatchType> all
        {
            get
            {
                return _all;
            }
        }

        /// <summary>
        /// Only the ids pvp, pnp and cpu map to named values; any other id yields INVALID.
        /// </summary>
        public static MatchTypeEnum GetMatchTypeEnum(string id)
        {
            if ( id == "pvp")
                return MatchTypeEnum.PVP;
            
            else if ( id == "pnp")
                return MatchTypeEnum.PNP;

            else if ( id == "cpu")
                return MatchTypeEnum.CPU;
            
            else return MatchTypeEnum.INVALID;
        }
    }
}
