/*
 * Declares an AI service configured with a list of excluded ints and a difficulty, which returns
 * commands for a player and match through a callback and can start or stop AI execution.
 */
using System.Collections.Generic;

namespace RalveZa.Spark
{
    public interface ISparkAgentService
    {
        void Init(List<int> excludes, int difficulty);

        void Think(PlayerStateModel player, MatchModel match, System.Action<List<IPlayerCommand>> callback);

        void ExecuteAI();
        void StopAI();
    }
}
