namespace RalveZa.EntitySelectionSystem
{
    /// <summary>
    /// Knows which unit the selected state works on: the selected unit, or the unit previewed
    /// from a factory's deploy menu. A previewed unit is really created (and stored) so its
    /// actions can be offered; it is undone again unless a command keeps it.
    /// </summary>
    public class UnitManager : MoveOrActionManager
    {
        [Inject]
        public IPlayerCommandService playerCommandService { get; set; }

        public UnitModel currentUnit { get; private set; }

        private CreateUnitPlayerCommand deployCommand;

        public override void Init()
        {
            base.Init();
            currentUnit = blackboard.selectionBlackboard.selectedUnit;
        }

        /// <summary>
        /// Creates the chosen unit on the selected building's tile as a newly deploying unit, and
        /// makes it the current unit.
        /// </summary>
        public void CreateDeployUnit(ComponentedUnitModel componentedUnitModel)
        {
            // Only one preview at a time: an earlier one that was not kept is undone first.
            RemoveDeployUnit();

            TileModel deployTile = blackboard.selectionBlackboard.selectedBuilding.currentTile;
            CreateUnitPlayerCommand command = blackboard.commandManager.CreateCommand<CreateUnitPlayerCommand>();
            command.Init(componentedUnitModel.id, componentedUnitModel.selectedSkinId, deployTile.uid, true);
            playerCommandService.ExecuteAndStore(command, null);

            deployCommand = command;
            currentUnit = command.commandResult.unitCreated;
        }

        /// <summary>
        /// The previewed unit stays in the match: a command was issued for it.
        /// </summary>
        public void KeepUnit()
        {
            deployCommand = null;
        }

        public override void CleanUp()
        {
            base.CleanUp();
            RemoveDeployUnit();
            currentUnit = null;
        }

        private void RemoveDeployUnit()
        {
            if (deployCommand == null)
            {
                return;
            }

            CreateUnitPlayerCommand command = deployCommand;
            deployCommand = null;
            playerCommandService.UndoAndRemove(command, null);
        }
    }
}
