/*
 * Lets a unit pick a destination. Init offers every empty tile in the movement range plus the
 * unit's current tile, registers them with a click flow and draws the range. A first click draws a
 * path from the original tile, a second click on the same tile confirms with a
 * WaitUnitPlayerCommand, and clicking the original tile drops both the selection and the path.
 * When the range manager reports a new range, the flow is rebuilt around it.
 */
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;

namespace RalveZa.EntitySelectionSystem
{
    public class MoveComponentAction : ComponentAction<MovementComponentModel>
    {
        private TileClickFlow tileClickFlow;

        public override void Init()
        {
            base.Init();

            TileModelCollection movementRange = blackboard.unitRangeViewManager.GetUnitMovementRange();
            // Only empty tiles are kept; the current location is then added back because the unit
            // itself occupies it and the filter removed it.
            movementRange = movementRange.Where(t => t.unit == null).ToList();
            movementRange.AddTile(blackboard.unitPathAndLocationManager.currentLocation);
            
            tileClickFlow = new TileClickFlow(blackboard.tileClickManager);
            tileClickFlow.SetupTiles(movementRange);
            tileClickFlow.tileClicked.AddListener(OnMoveTileClicked);
            tileClickFlow.confirmTileClicked.AddListener(OnConfirmMove);

            blackboard.movementPathManager.ClearMovementPath();
            blackboard.unitRangeViewManager.SetMovementRange(movementRange, blackboard.unitPathAndLocationManager.originalUnitLocationTile);
            blackboard.unitRangeViewManager.onMovementRangeChanged.AddListener(OnMovementRangeChanged);
        }

        private void OnMovementRangeChanged(TileModelCollection tileModelCollection)
        {
            // SetupTiles first cleans up the previous tiles' listeners and any selection, then
            // registers the new tiles.
            tileClickFlow.SetupTiles(tileModelCollection);
        }

        private void OnMoveTileClicked(TileModel tile)
        {
            if(tile == blackboard.unitPathAndLocationManager.originalUnitLocationTile)
           {
                // The original tile is unselected right away, so clicking it can never lead to a
                // confirm.
                tileClickFlow.ResetSelectedTile();
                blackboard.movementPathManager.ClearMovementPath();
                return;
            }

            UnitModel selectedUnit = blackboard.unitManager.currentUnit;
            TileModel originalUnitLocationTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile;

            blackboard.movementPathManager.SetMovementPath(originalUnitLocationTile, tile, selectedUnit);
        }

        private void OnConfirmMove(TileModel tileModel)
        {
            WaitUnitPlayerCommand command = blackboard.commandManager.CreateCommand<WaitUnitPlayerCommand>();
            // Init returns the command to execute; no tile is passed to it here.
            command = command.Init();
            blackboard.commandManager.ExecuteCommand(command);
        }
    }
}
