/*
 * Declares an AI agent that is initialized once with a container GameObject, an asset and think
 * options, then prepared each turn with a player and a match before it is asked to think.
 */
using System.Collections.Generic;
using RalveZa.Spark.Data;
using UnityEngine;

namespace RalveZa.Spark
{
    public interface ISparkAgent
    {
        void Init(GameObject agentContainer, SparkAsset asset, SparkAgentThinkOptions options);
        void SetupNewTurn(PlayerStateModel player, MatchModel match);
        /// <summary>
        /// Results arrive as a list of player commands passed to the callback, not as a return
        /// value.
        /// </summary>
        void Think(System.Action<List<IPlayerCommand>> callback);
        ISparkBlackboard blackboard { get; }
        void Update();
    }
}
