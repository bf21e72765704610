/*
 * Holds serializable enums that identify UI views and match camera shots, plus the enums for
 * results-screen victory types and buttons.
 */
using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Represents the <see cref="ViewId"/> of all available Views.
    /// </summary>
    [System.Serializable]
    public enum ViewId
    {
        /// <summary>
        /// Because the enum is serializable, saved data holds these integers, so renumbering a
        /// member changes what stored values map to.
        /// </summary>
        INVALID = 0,
        ROOT,
        LOADING,
        RESULTS,
        MAINVIEW,
        INVASION,
        /// <summary>
        /// Explicit values leave gaps, and the members after them count up from there, so CEOGARAGE
        /// is 8, MATCHHUD is 9 and HEADQUARTERS is 10.
        /// </summary>
        BATTLESMENU = 7,
        CEOGARAGE,
        MATCHHUD,
        HEADQUARTERS,
        SHOP = 13,
        MESSAGES,
        MATCHCUSTOM = 16,
        PARALLAX,
        CEOSELECTION,
        LEVEL_UP,
        /// <summary>
        /// TURN_TRANSITION is fixed at 22, so FTUE becomes 23 and ACHIEVEMENTS becomes 25.
        /// </summary>
        TURN_TRANSITION = 22,
        FTUE,
        FTUE_INTRO,
        ACHIEVEMENTS,
        PVE = 27,
        UNIT_INVENTORY,
        MATCH_STATS,
        GAME_SETTINGS,
        USER_PROFILE,
        PLAYER_PROFILE,
        SHOP_CURRENCY = 34,
        /// <summary>
        /// SHOP_GACHA is set to 36, so REWARDS becomes 37.
        /// </summary>
        SHOP_GACHA = 36,
        REWARDS,
        GACHA_REVEAL = 41,
        DAILY_QUEST,
        LOGIN_POPUP,
        LEADERBOARD,
        MORE_BATTLES,
        TURN_REWARDS,
        END_TURN_VIEW = 48,
        CREATE_USER_NAME,
        DAILY_LOGIN_REWARDS,
        UNIT_MORE_INFO,
        UNIT_SKIN_INFO,
        MESSAGE_PORTAL,
        UNIT_DIRECTORY,
        /// <summary>
        /// NONE shares the value 0 with INVALID, so the two compare equal, and turning 0 back into
        /// a name may yield either one.
        /// </summary>
        NONE = INVALID
    }

    [System.Serializable]
    public enum MatchCameraShotId
    {
        Gameplay,
        Intro,
        EndTurn
    }

    public enum ResultsScreeVictoryType
    {
        POINTS,
        HQ,
        SURRENDER,
        INVASION
    }

    public enum ResultsScreeButtons
    {
        FTUE,
        RematchBattles,
        Battles,
        NONE
    }
}
