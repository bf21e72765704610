/*
 * Adds the player whose funds a generator action raised to the move-or-act result.
 */
using UnityEngine;

namespace RalveZa
{
    public class FundsGeneratorCommandResult : MoveOrActCommandResult
    {
        public PlayerStateModel affectedPlayer;
    }
}
