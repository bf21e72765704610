
/*
 * Base for player commands. Subclasses must implement Execute, while Undo by default logs a
 * warning and returns null.
 */
namespace RalveZa
{
    public abstract class BasePlayerCommand : IPlayerCommand
    {
        public abstract IPlayerCommandResult Execute(MatchModel match);

        public virtual IPlayerCommandResult Undo(MatchModel match)
        {
            Logger.Warn("Undo not supported for : " + this);
            return null;
        }
    }
}
