/*
 * Shows a created unit. Play builds its game object and waits one frame before changing its state
 * machine. It then faces the unit, attaches any global effect view, tallies the owner's credits
 * and applies the first aura delta. Undo dispatches the stored aura delta, destroys the unit's
 * object and tallies credits between the refunded values.
 */
using System.Collections;
using UnityEngine;

namespace RalveZa
{
    public class CreateUnitVisualPlayerCommand : VisualPlayerCommand
    {
        [Inject]
        public IGameObjectService<UnitModel> unitViewService { get; set; }

        [Inject]
        public IGameObjectService<PlayerStateModel> playerGameObjectService { get; set; }

        [Inject]
        public IRewardsService rewardsService { get; set; }

        [Inject]
        public IMatchPlayers matchPlayers { get; set; }

        [Inject]
        public IMatchCameraService matchCameraService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public UpdateAuraVisualsWithDeltaSignal updateAuraVisualsWithDeltaSignal { get; set; }

        [Inject]
        public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

        public override IEnumerator Play(IPlayerCommandResult result, string visualMode)
        {
            CreateUnitCommandResult commandResult = (CreateUnitCommandResult)result;
            // A newly deploying isDravavik unit is created hidden, and only such a unit skips the
            // finished and unselected states.
            bool isDeployingCeo = commandResult.isNewlyDeploying && commandResult.unitCreated.isDravavik;
            bool initialVisibility = !isDeployingCeo;
            var request = new CreateGameObjectRequest<UnitModel>(commandResult.unitCreated, initialVisibility, false);
            // Marks whether the local player is the one whose turn it is.
            request.isCurrentPlayer = matchPlayers.localPlayer == currentMatchService.currentMatch.state.currentPlayerState;
            yield return StartCoroutine(unitViewService.CreateNewGameObject(request));
            var newUnit = request.createdGameObject;

            //Ensure initial state has been settled before we change state.
            yield return null;

            //Change state for CEO deployment.
            UnitMediator unitMediator = newUnit.GetComponent<UnitMediator>();
            if (isDeployingCeo)
            {
                // A unit created from a trigger keeps whatever state it was created in; only a
                // manual deployment centres the camera and enters the deploying state.
                if (!commandResult.deployedFromTrigger)
                {
                    StartCoroutine(matchCameraService.CenterOntoCoroutine(new TileModel[] { commandResult.unitCreated.currentTile }));
                    unitMediator.unitStateMachine.ChangeState<UnitBeingDeployedState>();
                }
            }
            else
            {
                if (currentMatchService.currentMatch.state.DEBUG_DEPLOY_STYLE == 1)
                {
                    unitMediator.unitStateMachine.ChangeState<UnitUnselectedState>();
                }
                else
                {
                    unitMediator.unitStateMachine.ChangeState<UnitFinishedTurnState>();
                }
            }

            unitMediator.FaceTeamDirection();

            if (commandResult.globalStatusEffect != null)
            {
                commandResult.globalStatusEffect.effect.AddViewComponent(newUnit, commandResult.globalStatusEffect.status);
            }

            GameObject playerGo = playerGameObjectService.GetGameObject(commandResult.affectedPlayerState);
            PlayerMediator playerMediator = playerGo.GetComponent<PlayerMediator>();
            StartCoroutine(playerMediator.TallyCredits(commandResult.warFundsInitialValue, commandResult.warFundsFinalValue));

            // Index 0 is the delta that Execute or Undo placed there.
            updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas[0]);

            // Matched on the game object's name.
            if (newUnit.name.Contains("grunt"))
            {
                rewardsService.TrackAchievementEvent("create_unit_grunt_military");
            }

            if (visualMode == PlayerCommandVisualMode.Playback.id)
            {
                // A hidden, deploying unit passes false here.
                this.NotifyShouldShowPlaybackDelay(initialVisibility);
            }
        }

        /// <summary>
        /// Runs after the model Undo, so index 0 holds the kill delta and the funds pair holds the
        /// refunded values.
        /// </summary>
        public override IEnumerator Undo(IPlayerCommandResult result)
        {
            CreateUnitCommandResult commandResult = (CreateUnitCommandResult)result;

            updateAuraVisualsWithDeltaSignal.Dispatch(commandResult.auraVisualDeltas[0]);

            StartCoroutine(unitGameObjectService.DestroyGameObject(commandResult.unitCreated));

            GameObject playerGo = playerGameObjectService.GetGameObject(commandResult.affectedPlayerState);
            PlayerMediator playerMediator = playerGo.GetComponent<PlayerMediator>();
            StartCoroutine(playerMediator.TallyCredits(commandResult.warFundsInitialValue, commandResult.warFundsFinalValue));

            yield return null;
        }
    }
}
