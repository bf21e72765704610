/*
 * Declares a reversible command: Execute and Undo each act on a MatchModel and return a result.
 */
namespace RalveZa
{
    public interface IPlayerCommand
    {
        IPlayerCommandResult Execute(MatchModel match);

        IPlayerCommandResult Undo(MatchModel match);
    }
}
