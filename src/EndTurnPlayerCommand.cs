/*
 * Ending a turn changes no match state here; Execute returns only an empty result.
 */
namespace RalveZa
{
    public class EndTurnPlayerCommand : BasePlayerCommand
    {
        public override IPlayerCommandResult Execute(MatchModel match)
        {
            return new BasePlayerCommandResult();
        }
    }
}
