/*
 * Offers one unload action for each loaded unit that has at least one valid tile in range of the
 * carrier's stored location. Clicking the action pushes the current highlights, tile listeners,
 * and action menu, then shows the valid tiles and a cancel entry. Picking a tile creates and runs
 * an unload command for that unit and tile, while cancel pops all three stacks and allows dragging
 * again.
 */
using System.Linq;
using strange.extensions.signal.impl;


namespace RalveZa.EntitySelectionSystem
{
    public class UnloadComponentAction : ComponentAction<UnloadComponentModel>
    {
        /// <summary>
        /// Set when an unload action is clicked and read by ConfirmUnloadTile.
        /// </summary>
        private UnitModel unloadingUnit;
        [Inject]
		public ICurrentMatchService currentMatchService {get; set;}
		[Inject]
		public IMovementCostDataProvider movementCostDataProvider { get; set; }

        public override void Init()
        {
            base.Init();

			UnitModel unit = blackboard.unitManager.currentUnit;
            // Relies on currentLocation having been stored by ComponentActionsManager before this
            // Init.
            if (unit.loadedUnits.Count > 0)
            {
                TileModel location = blackboard.unitPathAndLocationManager.currentLocation;
                CheckTile(location);
            }
        }

        private void CheckTile(TileModel tile)
        {
            UnitModel unit = blackboard.unitManager.currentUnit;
            foreach (UnitModel loadedUnit in unit.loadedUnits)
            {
                // A loaded unit with no valid tile gets no menu entry.
                if (GetUnloadTiles(tile, loadedUnit).Count > 0)
                {
                    UnloadUnitAction action = new UnloadUnitAction();
                    action.associatedComponent = associatedComponent;
                    action.loadedUnit = loadedUnit;
                    blackboard.actionMenuManager.AddAction(action, OnUnloadActionClicked);
                }
            }
        }

		private TileModelCollection GetUnloadTiles(TileModel tile, UnitModel unit)
        {
            var grid = currentMatchService.currentMatch.map.grid;
			// Takes tiles within the component's range of the given tile and keeps those with no
			// unit, with a movement cost other than -1 for the unit's movement type, and on which
			// the unit can end its movement.
			var tiles = grid.GetTilesInRange(tile.position, associatedComponent.range);
			return (TileModelCollection)tiles.Where(t => t.unit == null && movementCostDataProvider.GetCost(t.terrain.id,unit.movementType).movementCost != -1 && unit.CanEndMovementOnTile(t)).ToList();
        }

        private void OnUnloadActionClicked(IUnitAction unitAction, bool isActive)
        {
            UnloadUnitAction unloadUnitAction = (UnloadUnitAction)unitAction;
            TileModel tile = blackboard.unitPathAndLocationManager.currentLocation;
            unloadingUnit = unloadUnitAction.loadedUnit;
            TileModelCollection activeTileCollection = GetUnloadTiles(tile, unloadingUnit);
            // Each push here is matched by a pop in OnCancelActionClicked, which restores the
            // previous highlights, listeners, and menu.
            blackboard.unitRangeViewManager.PushHighlights();
            blackboard.unitRangeViewManager.SetLoadHightlights(activeTileCollection, tile);
            blackboard.tileClickManager.PushTileListenersToStack();
            blackboard.tileClickManager.AddTileListener(activeTileCollection, ConfirmUnloadTile);
            // Dragging stays off while a target tile is being chosen.
            blackboard.dragIsAllowed = false;
            blackboard.actionMenuManager.PushActionsStack();
            blackboard.actionMenuManager.AddAction(new CancelUnitAction(), OnCancelActionClicked);
            blackboard.actionMenuManager.ShowActionMenu();
        }

        private void OnCancelActionClicked(IUnitAction unitAction, bool isActive)
        {
            blackboard.actionMenuManager.PopActionsStack();
            blackboard.tileClickManager.PopTileListenersStack();
            blackboard.unitRangeViewManager.PopHighlights();
            blackboard.dragIsAllowed = true;
            blackboard.tileClickManager.unselectWhenUnfilteredTileClicked = true;
        }

        private void ConfirmUnloadTile(TileModel tileModel)
        {
            UnloadUnitPlayerCommand command = blackboard.commandManager.CreateCommand<UnloadUnitPlayerCommand>();
            // Init returns the command that is executed, built from the unloading unit's uid and
            // the chosen tile's uid.
            command = command.Init(unloadingUnit.uid,tileModel.uid);
            blackboard.commandManager.ExecuteCommand(command);
        }
    }
}
