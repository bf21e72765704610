/*
 * Declares the callback that reports a match nudge result along with a success flag.
 */
namespace RalveZa
{
    public delegate void NudgeHandler(MatchVO match, bool success);
}
