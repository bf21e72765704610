/*
 * Ends the match in favour of the player with winnerId. It sets every objective of that player's
 * opponent to Failed, and writes the winner, the surrender flag and the reason into the match
 * state. The winner and surrender flag are also written onto the match.
 */
using System.Collections.Generic;

namespace RalveZa
{
    public class GameOverPlayerCommand : BasePlayerCommand
    {
        public string winnerId { get; private set; }
        public bool isSurrender { get; private set; }
        public GameOverReason reason { get; private set; }

        public GameOverPlayerCommand Init(string winner, GameOverReason reason)
        {
            winnerId = winner;
            this.reason = reason;
            // Derived from the reason, so only GameOverReason.Surrender sets it.
            this.isSurrender = reason == GameOverReason.Surrender;
            return this;
        }

        public override IPlayerCommandResult Execute(MatchModel match)
        {
            PlayerStateModel winningPlayer = match.state.playerStates.GetPlayerState(winnerId);
            PlayerStateModel losingPlayer = match.state.playerStates.GetOpponent(winningPlayer);
            List<ObjectiveStateModel> losingObjective = losingPlayer.objectiveStates;
            foreach (ObjectiveStateModel objState in losingObjective)
            {
                objState.state = ObjectiveState.Failed;
            }
            // The winner and surrender flag are stored in two places, the match state and the
            // match itself.
            match.state.winnerId = winningPlayer.id;
            match.state.isSurrender = isSurrender;
            match.state.gameOverReason = reason;
            match.winnerId = winningPlayer.id;
            match.isSurrender = isSurrender;
            return new BasePlayerCommandResult();
        }
    }
}
