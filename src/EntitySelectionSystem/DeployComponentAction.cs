/*
 * Runs the deploy menu for the selected building. Init shows the menu and, if it opens, switches
 * the blackboard into deploy mode and listens for commands that begin executing. Picking an entry
 * clears the current selection and, when funds allow, creates a deploy unit and sets up its
 * component actions. A command starting keeps that unit and hides the menu. CleanUp resets both
 * deploy flags, hides the menu and removes the listener.
 */
namespace RalveZa.EntitySelectionSystem
{
    public class DeployComponentAction : ComponentAction<DeployComponentModel>
    {
        [Inject]
        public SetEndTurnButtonActiveSignal setEndTurnButtonActiveSignal { get; set; }

        public override void Init()
        {
            base.Init();

            bool success = blackboard.deployManager.ShowDeployMenu(OnUnitSelected);

            // The flags are set only when the menu could be shown; otherwise the blackboard stays
            // out of deploy mode.
            if(success)
            {
                blackboard.isDeployMode = true;
                // Building ids that start with "hq" mark an isDravavikDeploy, which blocks
                // self-affect and funds actions until the unit has moved.
                blackboard.isDravavikDeploy = blackboard.selectionBlackboard.selectedBuilding.id.StartsWith("hq");

                blackboard.commandManager.onCommandBegunExecuting.AddListener(OnUnitCommandExecuted);
            }
        }

        public override void CleanUp()
        {
            base.CleanUp();

            blackboard.isDeployMode = false;
            blackboard.isDravavikDeploy = false;

            blackboard.deployManager.HideDeployMenu(OnUnitSelected);
            blackboard.commandManager.onCommandBegunExecuting.RemoveListener(OnUnitCommandExecuted);
        }

        private void OnUnitSelected(ComponentedUnitModel componentedUnitModel)
        {
            // Every manager is cleared first so that the previous candidate's path, reticles,
            // ranges and tile listeners do not carry over.
            blackboard.movementPathManager.ClearMovementPath();
            blackboard.reticleVisualsManager.CleanUp();
            blackboard.unitRangeViewManager.CleanUp();
            blackboard.tileClickManager.ClearTileListeners();
            blackboard.unitManager.CleanUp();

            //Validate funds
            PlayerStateModel playerState = blackboard.selectionBlackboard.controllingPlayer;
            // Funds equal to the cost are enough; for example, 300 funds can deploy a unit costing
            // 300 but not one costing 310.
            if (playerState.funds >= componentedUnitModel.deployCost)
            {
                blackboard.unitManager.CreateDeployUnit(componentedUnitModel);
                blackboard.componentActionsManager.InitializeUnitComponentActions();
            }
            else
            {
                blackboard.unitManager.CleanUp();
                blackboard.componentActionsManager.CleanUpUnitComponentActions();
            }
        }

        private void OnUnitCommandExecuted()
        {
            blackboard.unitManager.KeepUnit();
            blackboard.deployManager.HideDeployMenu(OnUnitSelected);

            // The end turn button is re-enabled here only for an isDravavikDeploy.
            if (blackboard.isDravavikDeploy)
            {
                setEndTurnButtonActiveSignal.Dispatch(true);
            }
        }
    }
}
