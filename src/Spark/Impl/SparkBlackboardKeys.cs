/*
 * Typed keys for the main agent blackboard. Each key's type argument fixes the type of value
 * stored and retrieved under it.
 */
using RalveZa.Spark.Data;
using UnityEngine;

namespace RalveZa.Spark.Impl {
    public static class SparkBlackboardKeys {
        /// <summary>
        /// Stored once by SparkAgent at init. The sensor expert reads it to attach sensor
        /// components.
        /// </summary>
        public static readonly SparkBlackboardKey<GameObject> AgentContainer = new SparkBlackboardKey<GameObject>("AgentContainer");
        /// <summary>
        /// This key, CurrentMatch, ControllingPlayer and ThinkOptions are stored again by
        /// SparkAgent at the start of every turn.
        /// </summary>
        public static readonly SparkBlackboardKey<SparkAsset> SparkAsset = new SparkBlackboardKey<SparkAsset>("SparkAsset");
        public static readonly SparkBlackboardKey<MatchModel> CurrentMatch = new SparkBlackboardKey<MatchModel>("CurrentMatch");
        public static readonly SparkBlackboardKey<PlayerStateModel> ControllingPlayer = new SparkBlackboardKey<PlayerStateModel>("ControllingPlayer");
        public static readonly SparkBlackboardKey<SparkAgentThinkOptions> ThinkOptions = new SparkBlackboardKey<SparkAgentThinkOptions>("ThinkOptions");
        
        /// <summary>
        /// Its value type matches the result of SparkSensorBlackboardExpert, the separate
        /// blackboard sensors use. That blackboard has its own key set in SparkSensorDataKeys.
        /// </summary>
        public static readonly SparkBlackboardKey<ISparkBlackboard> SensorBlackboard = new SparkBlackboardKey<ISparkBlackboard>("SensorBlackboard");
        /// <summary>
        /// Stored at init by the sensor expert: a retriever over the sensor blackboard.
        /// </summary>
        public static readonly SparkBlackboardKey<ISparkBlackboardDataCollectionRetriever> SensorDataCollector = new SparkBlackboardKey<ISparkBlackboardDataCollectionRetriever>("SensorDataCollector");

        public static readonly SparkBlackboardKey<IWeightedActionCollection> WeightedActions = new SparkBlackboardKey<IWeightedActionCollection>("WeightedActions");
        public static readonly SparkBlackboardKey<IWeightedAction> ActionToExecute = new SparkBlackboardKey<IWeightedAction>("ActionToExecute");
        public static readonly SparkBlackboardKey<ISparkActionCollection> ApplicableActions = new SparkBlackboardKey<ISparkActionCollection>("ApplicableActions");
        public static readonly SparkBlackboardKey<StrategyData> Strategy = new SparkBlackboardKey<StrategyData>("Strategy");
        /// <summary>
        /// SparkAgent.Think requests this key to get the final commands for a turn.
        /// </summary>
        public static readonly SparkBlackboardKey<FinalCommands> CommandsToExecute = new SparkBlackboardKey<FinalCommands>("CommandsToExecute");
    }
}
