/*
 * Unity component that owns the AI agent for a match. Init creates the think options and
 * initializes the agent. Each Think prepares the agent's turn, decides from the exclusion list
 * whether the AI may act, and if so signals that a non-player controller started and begins
 * thinking. The result reaches the caller only while the service is still initialized, and Update
 * ticks the agent until StopAI or a queued scene unload.
 */
using System;
using System.Collections.Generic;
using RalveZa.Spark.Data;
using UnityEngine;

namespace RalveZa.Spark.Impl {

    public class SparkAgentService : MonoBehaviour, ISparkAgentService {

        private const int NEVER_ALLOW_AGENT = -1;
        private const int ALWAYS_ALLOW_AGENT = 0;

        [Inject]
        public ISparkAgent sparkAgent { get; set; }
        public SparkAsset m_sparkAsset;
            
        [Inject]
        public NonPlayerControllerStartedSignal nonPlayerControllerStartedSignal { get; set; }

        [Inject]
        public NonPlayerControllerEndedSignal nonPlayerControllerEndedSignal { get; set; }

        [Inject] 
        public IMatchSceneLock matchSceneLock { get; set; }
        
        private Action<List<IPlayerCommand>> callback;
        private List<int> excludeTurns;
        private bool initialized;
        private SparkAgentThinkOptions options;

        public float threshold = 0.95f;

        public bool editorHasControl {
            get => options.editorHasControl;

            set => options.editorHasControl = value;
        }

        public bool agentsTurn { get; set; }

        public void Init(List<int> excludes, int difficulty) {
            excludeTurns = excludes;

            options = new SparkAgentThinkOptions();
            options.difficulty = difficulty;
            options.threshold = threshold;
            options.editorHasControl = false;
            
            sparkAgent.Init(gameObject, m_sparkAsset, options);
            initialized = true;
        }

        public void Think(PlayerStateModel player, MatchModel match, Action<List<IPlayerCommand>> commandsCallback) {
            callback = commandsCallback;

            agentsTurn = true;
            sparkAgent.SetupNewTurn(player, match);
            var currentTurn = match.state.currentTurn + 1;
            
            // A 0 in the list allows every turn and overrides the rest. Otherwise -1 blocks all
            // turns and any other number blocks that turn. Example: excludes {4} with
            // state.currentTurn 3 gives turn 4, which is skipped and logged.
            var validTurn = excludeTurns.Contains(ALWAYS_ALLOW_AGENT) 
                            || !(excludeTurns.Contains(currentTurn) || excludeTurns.Contains(NEVER_ALLOW_AGENT));
            
            
            // With editor control and a valid turn nothing starts here. The agent's turn data is
            // still set up and agentsTurn stays true.
            if (!editorHasControl && validTurn) {
                nonPlayerControllerStartedSignal.Dispatch();
                ExecuteAI();
            } else if (!validTurn) {
                Logger.Log("Turn " + currentTurn + " skipped as per configuration.");
            }
        }

        private void Update() {
            if (!initialized || matchSceneLock.isMatchSceneQueuedForUnload) {
                return;
            }
            
            sparkAgent.Update();
        }

        public void ExecuteAI() {
            sparkAgent.Think(OnAllActionsExecuted);
        }
        
        public void StopAI() {
            initialized = false;
        }

        private void OnAllActionsExecuted(List<IPlayerCommand> playerCommands) {
            // After StopAI the result is dropped: no ended signal is sent and agentsTurn is left
            // true.
            if (initialized) {
                agentsTurn = false;
                nonPlayerControllerEndedSignal.Dispatch();
                callback.Invoke(playerCommands);
            }
        }
    }
}
