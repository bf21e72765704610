using System.Collections.Generic;
using RalveZa;

namespace RalveZa {
    /// <summary>
    /// Resolves the two sides of a match by role: local or remote, current or next, creator or
    /// challenger, winner or loser, user or non-user.
    /// </summary>
    public interface IMatchPlayers {

        /// <summary>
        /// Only localPlayer has a setter; every other role is derived from the state passed to
        /// Init.
        /// </summary>
        PlayerStateModel localPlayer { get; set; }
        PlayerStateModel remotePlayer { get; }
        PlayerStateModel currentPlayer { get; }
        PlayerStateModel nextPlayer { get; }
        PlayerStateModel creatorPlayer { get; }
        PlayerStateModel challengerPlayer { get; }
        PlayerStateModel winnerPlayer { get; }
        PlayerStateModel loserPlayer { get; }
        PlayerStateModel userPlayer { get; }
        PlayerStateModel nonUserPlayer { get; }

        /// <summary>
        /// deviceUserId identifies the user on this device and decides which player counts as the
        /// user.
        /// </summary>
        void Init(MatchStateModel state, string deviceUserId);
        PlayerStateModel GetPlayer(PlayerType playerType);
        PlayerStateModel GetPlayer(string id);
        /// <summary>
        /// Lookups by type, id and index all return the same PlayerStateModel instances.
        /// </summary>
        PlayerStateModel GetPlayer(int index);

        PlayerStateModel GetOpponent(PlayerStateModel player);

        /// <summary>
        /// Neutral players own no side, so they are kept apart from the two roles above.
        /// </summary>
        List<PlayerStateModel> GetNeutralPlayers();

        /// <summary>
        /// Note that this setup's the local "player" which is a special playerStateModel that stores
        /// the local player's customizations and initial balance.
        /// </summary>
        void SetupLocalPlayer(MatchType matchType, bool isReplayMode);
    }
}
