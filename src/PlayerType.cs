/*
 * Enumerates ten ways of referring to a player, numbered implicitly from 0 to 9 with Local first.
 */
namespace RalveZa
{
    public enum PlayerType
    {
        Local,
        Remote,
        Creator,
        Challenger,
        Winner,
        Loser,
        Current,
        NextPlayer,
        UserPlayer,
        NonUserPlayer
    }
}
