/*
 * Defines four server states for a player as static instances that register themselves by id for
 * GetById. The instances are declared before idDict and _all, and the constructor creates those
 * collections on first use. Giving either field an initializer would make it run after the
 * instances and replace the filled collection with an empty one.
 */
using System.Collections.Generic;

namespace RalveZa {
    public class PlayerServerState
    {
        public PlayerServerState(string id)
        {
            if (idDict == null)
            {
                idDict = new Dictionary<string, PlayerServerState>();
            }

            if (_all == null)
            {
                _all = new List<PlayerServerState>();
            }
            _all.Add(this);

            this.id = id;
        }

        public static PlayerServerState CREATOR = new PlayerServerState("creator");
        public static PlayerServerState NORESPONSE = new PlayerServerState("noresponse");
        public static PlayerServerState ACCEPTED = new PlayerServerState("accepted");
        public static PlayerServerState DECLINED = new PlayerServerState("declined");

        private static Dictionary<string, PlayerServerState> idDict;

        private string _id;

        public string id
        {
            get
            {
                return _id;
            }
            set {
                _id = value;
                // Dictionary.Add throws on a repeated id, so each id can belong to one instance
                // only.
                idDict.Add(value, this);
            }
        }
        public static PlayerServerState GetById(string id)
        {
            PlayerServerState result = null;
            // Returns null for an unknown id; a null id throws.
            idDict.TryGetValue(id, out result);
            return result;
        }

        private static List<PlayerServerState> _all;

        public static List<PlayerServerState> all
        {
            get
            {
                return _all;
            }
        }
    }
}
