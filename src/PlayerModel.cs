/*
 * Wraps a PlayerVO as a player model, copying its fields, resolving its state string to a
 * PlayerServerState, and classifying player ids. When GameProperties.forceMatchPlayback is on,
 * every player is marked archived whatever the VO says.
 */
using System;


namespace RalveZa
{
    public class PlayerModel
    {
        public const string FTUE_ENEMY_ID = "enemy";
        public const string UNKNOWN_ID = "unknown";
        public const string CPU_ID = "cpu";
        public const string PVE_ID = "pve";
        public const string PNP_ID = "pnp";
        public const string FTUE_PLAYER_NAME = "ftue";
        public const string FTUE_ENEMY_NAME = "enemy";

        public PlayerModel(PlayerVO vo)
        {
            this.vo = vo;
            id = vo.id;
            name = vo.name;
            // An unrecognised state string gives a null serverState.
            serverState = PlayerServerState.GetById(vo.state);
            photoUrl = vo.photo_url;
            archived = vo.archived;
            level = vo.level;

            if (GameProperties.forceMatchPlayback)
            {
                Logger.Warn("Force match playback is set to true.");
                archived = true;
            }
        }

        public PlayerVO vo { get; private set; }
        public string id { get; private set; }
        public string name { get; private set; }
        public PlayerServerState serverState { get; private set; }
        public string photoUrl { get; private set; }
        public bool archived { get; private set; }
        public int level { get; set; }

        public bool IsUnknownPlayer()
        {
            // Lowercases first, so any casing of the unknown id matches; a null id throws.
            return id.ToLower().Equals(UNKNOWN_ID);
        }

        public bool IsRealPlayer()
        {
            // Exact, case-sensitive comparison against the four reserved ids; any other id counts
            // as a real player.
            return id != FTUE_ENEMY_ID
                && id != CPU_ID
                && id != PVE_ID
                && id != PNP_ID;
        }

    }
}
