/*
 * Ordered player states keyed by id, with a current-player index that advances in turn order and
 * wraps back to the first entry after the last.
 */
using System.Collections.ObjectModel;
using UnityEngine;

namespace RalveZa {
    public class PlayerStateCollection : KeyedCollection<string, PlayerStateModel>
    {
        public PlayerStateCollection()
        {
            Init(0);
        }

        public int currentPlayerStateIndex { get; private set; }

        public PlayerStateModel currentPlayerState {
            get {
                // An index past the end returns null rather than throwing, as happens with an
                // empty collection.
                return (currentPlayerStateIndex < Items.Count) ? base [currentPlayerStateIndex] : null;
            }
        }

        public void Init(int initPlayerIndex) {
            // Removes all player states as well, so calling Init resets the collection and does
            // not just choose the starting index.
            Clear();

            currentPlayerStateIndex = initPlayerIndex;
        }

        protected override string GetKeyForItem(PlayerStateModel item)
        {
            return item.id;
        }

        public PlayerStateModel GetPlayerState(string id) {
            // Checked first so that a missing id logs and returns null instead of the
            // KeyNotFoundException the indexer would throw.
            if (!Contains(id))
            {
                Logger.Error("Could not find player state with id '"+id+"'");
                return null;
            }
            return base [id];
        }

        public PlayerStateModel GetPlayerState(int index) {
            return base [index];
        }

        /// <summary>
        /// With three states and index 2, HasNext is false, so index becomes 0. With incrementIndex
        /// false the current index is left alone and the call only looks ahead. An empty collection
        /// throws.
        /// </summary>
        public PlayerStateModel NextPlayerState(bool incrementIndex) {
            int index = HasNext() ? currentPlayerStateIndex + 1 : 0;

            if (incrementIndex) {
                currentPlayerStateIndex = index;
            }

            return base [index];
        }

        public bool HasNext() {
            return (currentPlayerStateIndex < (Count - 1)) ? true : false;
        }

        /// <summary>
        /// Only positions 0 and 1 are checked, so a third state is never returned, and fewer than
        /// two states make the indexer throw.
        /// </summary>
        public PlayerStateModel GetOpponent(PlayerStateModel player)
        {
            if (base[0] == player)
            {
                return base[1];
            }
            else if (base[1] == player)
            {
                return base[0];
            }
            else
            {
                if (player == null)
                {
                    Logger.Error("Player parameter is null");
                }
                else
                {
                    Logger.Error("Player '" + player.id + "' does not exist in this collection.");
                }
                return null;
            }
        }
    }
}
