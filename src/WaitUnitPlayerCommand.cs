/*
 * Lets a unit wait: the base command moves it along any path, and the subclass only marks it as
 * moved this turn.
 */
namespace RalveZa {
    public class WaitUnitPlayerCommandResult : MoveOrActCommandResult {
    }

    public class WaitUnitPlayerCommand : MoveOrActUnitPlayerCommand<WaitUnitPlayerCommandResult> {
        public WaitUnitPlayerCommand Init() {
            return this;
        }

        protected override WaitUnitPlayerCommandResult Execute(MatchModel match, WaitUnitPlayerCommandResult result) {
            result.unit.movedThisTurn = true;
            return result;
        }
    }
}
