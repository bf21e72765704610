/*
 * Completes one of the player's objectives and, when no primary objective is left open, ends the
 * match. It finds the player's state entry for the objective id, sets it Complete, and dispatches
 * the progress signal with true. It then checks every state against objectiveData. If all
 * primaries are done, it builds a GameOverPlayerCommand through the command service, initialises
 * it with the player id and the reason parameter, and executes and stores it.
 */
using strange.extensions.signal.impl;
using System.Collections;
using System.Collections.Generic;
using RalveZa;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
    /// <summary>
    /// Marks an objective complete. Once no primary objective is left incomplete, it issues a
    /// game-over command for this player.
    /// </summary>
    [TriggerAction("CompleteObjective", "Complete objective", "Objectives", "Complete given objective.", "Complete ({0}) objective for ({1}). If all primary objectives are complete, end and win the match.")]
    public class CompleteObjectiveTriggerAction : TriggerAction
    {
        [Inject]
        public IPlayerCommandService playerCommandService { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionObjectiveVO> objectiveData { get; set; }

        [Inject]
        public ObjectiveProgressUpdatedSignal objectiveProgressUpdatedSignal { get; set; }

        [TriggerParam(0, "Objective ID")]
        private string objectiveTriggerFileId
        {
            get
            {
                return GetParamValue<string>(0);
            }
        }

        [TriggerParam(1, "Player")]
        private PlayerStateModel player
        {
            get
            {
                return GetParamValue<PlayerStateModel>(1);
            }
        }
        
        [TriggerParam(2, "Reason")]
        private GameOverReason reason
        {
            get
            {
                // The reason is read only on the game-over path, where it is handed unchanged to
                // the command's Init.
                return GetParamValue<GameOverReason>(2);
            }
        }

        public override IEnumerator Execute()
        {
            List<ObjectiveStateModel> playerObjStates = player.objectiveStates;

            // Find returns the first entry with a matching id, so if the id appears twice only the
            // first entry is completed.
            ObjectiveStateModel objectiveState = playerObjStates.Find(state => state.objectiveId == objectiveTriggerFileId);
            
            if (objectiveState == null)
            {
                Logger.Error(string.Format("Could not find object with ID {0} in player with {1}.", objectiveTriggerFileId, player.id));
                yield break;
            }

            // The state is set before the dispatch, so listeners given this player already see the
            // objective as Complete.
            objectiveState.state = ObjectiveState.Complete;

            objectiveProgressUpdatedSignal.Dispatch(player, objectiveTriggerFileId, true);

            // Runs after the state change, so the objective just completed counts. Every objective
            // id must exist in objectiveData, or the lookup fails.
            ObjectiveStateModel nonCompleteObjective = playerObjStates.Find(state => objectiveData[state.objectiveId].IsPrimary() && state.state != ObjectiveState.Complete);
            // Non-primary objectives never block this. For example, with two primaries complete
            // and one secondary still pending, Find returns null and the match ends.
            if (nonCompleteObjective == null)
            {
                GameOverPlayerCommand gameOverCommand = playerCommandService.CreatePlayerCommand<GameOverPlayerCommand>();
                gameOverCommand.Init(player.id, reason);
                playerCommandService.ExecuteAndStore(gameOverCommand);
            }
        }
    }
}
