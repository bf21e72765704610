/*
 * Keyed list of players looked up by id or position; a missing id makes the string lookups,
 * including GetPlayerIndex, throw instead of returning null or -1.
 */
using System.Collections.ObjectModel;

namespace RalveZa {
    public class PlayerCollection : KeyedCollection<string, PlayerModel>
    {
        public PlayerCollection()
        {

        }

        protected override string GetKeyForItem(PlayerModel item)
        {
            return item.id;
        }

        public PlayerModel GetPlayer(string id) {
            return base [id];
        }

        public PlayerModel GetPlayer(int index) {
            return base [index];
        }

        public int GetPlayerIndex(string id) {
            return IndexOf(GetPlayer(id));
        }
    }
}
