/*
 * Finishes the match through a game-over player command. It is built from two trigger parameters:
 * the winning player's state and a GameOverReason.
 */
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ExecuteGameOverPlayerCommand", "Game over", "Match", 
	"Ends the game in game over.", "End the match in game over with winner ({0}) for reason ({1}).")]
    public class ExecuteGameOverPlayerCommandTriggerAction : ExecutePlayerCommandTriggerAction<GameOverPlayerCommand>
    {
        [TriggerParam(0, "Winner")]
        PlayerStateModel winner
        {
            get { return GetParamValue<PlayerStateModel>(0); }
        }

        [TriggerParam(1, "Reason")]
        GameOverReason reason
        {
            get { return GetParamValue<GameOverReason>(1); }
        }

        protected override void Init(GameOverPlayerCommand playerCommand)
        {
            // Only the winner's id goes to the command, not the whole PlayerStateModel, so the
            // Winner parameter has to resolve to a non-null player state.
            playerCommand.Init(winner.id, reason);
        }
    }
}
