/*
 * Drives one AI player through a shared blackboard. Init builds the blackboard, attaches every
 * module type as a component on the agent container and injects the asset. SetupNewTurn must then
 * store the per-turn inputs before Think requests the final commands, whose result comes back
 * later through the stored callback. Update forwards each tick to the blackboard.
 */
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using RalveZa.Spark.Data;
using RalveZa.Spark.Utils;
using UnityEngine;

namespace RalveZa.Spark.Impl {
    public class SparkAgent : ISparkAgent {

        [Inject(GameSceneInjection.MATCH_INJECTION_BINDER)]
        public ICrossContextInjectionBinder matchContextBinder { get; set; }
        
        public ISparkBlackboard blackboard { get; private set; }
        
        public SparkAsset sparkAsset;
        private Action<List<IPlayerCommand>> commandsCallback;
        private SparkAgentThinkOptions thinkOptions;

        /// <summary>
        /// Needs matchContextBinder to be injected first, because its injector builds the
        /// blackboard, injects the modules and injects the asset.
        /// </summary>
        public void Init(GameObject agentContainer, SparkAsset asset, SparkAgentThinkOptions options) {
            InitializeBlackboard(agentContainer);
            sparkAsset = asset;
            thinkOptions = options;
            
            // Inject Spark Asset
            sparkAsset.PerformInjection(matchContextBinder.injector);
            
            SparkLogger.Log("Spark Initialized", 1);
        }

        private void InitializeBlackboard(GameObject agentContainer) {
            blackboard = (SparkBlackboard) matchContextBinder.injector.Inject(new SparkBlackboard());

            // Store the agent container
            blackboard.StoreData(SparkBlackboardKeys.AgentContainer, agentContainer);
            
            // Add our modules
            var modules = AttributeUtil.GetTypesByAttribute<SparkModuleAttribute>();
            // Each type marked [SparkModule] becomes a component on the container, gets its
            // dependencies injected, and is then bound to this blackboard.
            foreach (var module in modules) {
                var sparkModule = (ISparkBlackboardExpert)agentContainer.AddComponent(module);
                matchContextBinder.injector.Inject(sparkModule);
                sparkModule.InitSparkBlackboardExpert(blackboard);
            }
        }

        // Called when about to start a new turn. Handles the clean up and setting up of the next tick
        public void SetupNewTurn(PlayerStateModel player, MatchModel match) {
            SparkLogger.Log("Setting up new turn", 2);
            // Runs before every Think. The think options object is the same instance the service
            // holds, so an editorHasControl change made there is seen here.
            blackboard.Clear(SparkBlackboardStorageScope.Turn);
            
            blackboard.StoreData(SparkBlackboardKeys.ThinkOptions, thinkOptions);
            blackboard.StoreData(SparkBlackboardKeys.ControllingPlayer, player);
            blackboard.StoreData(SparkBlackboardKeys.CurrentMatch, match);
            blackboard.StoreData(SparkBlackboardKeys.SparkAsset, sparkAsset);
        }

        public void Think(Action<List<IPlayerCommand>> callback) {
            SparkLogger.Log("Thinking...", 1);
            commandsCallback = callback;
            // The options are passed as the request parameters. The callback is kept in a field
            // because the result arrives later, in OnRetrevedActionToExecute.
            blackboard.RetrieveData(SparkBlackboardKeys.CommandsToExecute, OnRetrevedActionToExecute, thinkOptions);
        }

        private void OnRetrevedActionToExecute(FinalCommands commands) {
            SparkLogger.Log("Thinking complete.", 1);
            // While the editor has control the result is discarded and turn data is cleared, so
            // the caller's callback is not invoked for this think.
            if (thinkOptions.editorHasControl) {
                blackboard.Clear(SparkBlackboardStorageScope.Turn);
                return;
            }
            commandsCallback.Invoke(commands.commands);
        }

        public void Update() {
            blackboard.Update();
        }
    }
}
