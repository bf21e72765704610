/*
 * Ends the current player's turn by running an end-turn player command. Init sets nothing, so the
 * command takes no values from the trigger.
 */
using RalveZa;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    [TriggerAction("ExecuteEndTurnPlayerCommand", "End turn", "Match", "Ends the turn of the current player.",
     "End turn.")]
    public class ExecuteEndTurnPlayerCommandTriggerAction : ExecutePlayerCommandTriggerAction<EndTurnPlayerCommand>
    {
        protected override void Init(EndTurnPlayerCommand playerCommand)
        {
        }
    }
}
