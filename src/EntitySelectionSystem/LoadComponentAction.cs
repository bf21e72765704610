/*
 * Lets a unit choose a friendly transport within its movement range and board it. Init lists tiles
 * holding non-enemy units with an unload component that accepts this unit's load component, then
 * highlights them and wires them into a click flow. A first click on a transport draws a movement
 * path to it from the original tile; a second click confirms and executes a LoadUnitPlayerCommand
 * with the transport's uid.
 */
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
    public class LoadComponentAction : ComponentAction<LoadComponentModel>
    {
        private TileClickFlow tileClickFlow;

        public override void Init()
        {
            base.Init();

            UnitModel unit = blackboard.unitManager.currentUnit;

            var movementRange = blackboard.unitRangeViewManager.GetUnitMovementRange();

            // t.unit != unit skips the unit itself. When no transport accepts the unit, the list
            // is empty and no tile reacts to clicks.
            var unitsThatCanLoadMe = movementRange
                .Where(t => t.unit != null && t.unit != unit && !t.unit.IsEnemy(unit) )
                .Where(t => t.unit.GetComponent<UnloadComponentModel>() != null)
                .Where(t => t.unit.GetComponent<UnloadComponentModel>().CanLoadUnit(unit.GetComponent<LoadComponentModel>()))
                .ToList();

            tileClickFlow = new TileClickFlow(blackboard.tileClickManager);
            tileClickFlow.SetupTiles(unitsThatCanLoadMe);
            tileClickFlow.tileClicked.AddListener(OnLoadTileClicked);
            tileClickFlow.confirmTileClicked.AddListener(OnConfirmMove);

            blackboard.unitRangeViewManager.SetLoadHightlights(unitsThatCanLoadMe, blackboard.unitPathAndLocationManager.originalUnitLocationTile);
        }

        private void OnLoadTileClicked(TileModel tile)
        {
            // No path is drawn to a transport on the original tile, although that tile stays
            // selected in the flow.
            if (tile == blackboard.unitPathAndLocationManager.originalUnitLocationTile)
            {
                return;
            }

            UnitModel selectedUnit = blackboard.unitManager.currentUnit;
            TileModel originalUnitLocationTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile;

            blackboard.movementPathManager.SetMovementPath(originalUnitLocationTile, tile, selectedUnit);
        }

        private void OnConfirmMove(TileModel tileModel)
        {
            LoadUnitPlayerCommand command = blackboard.commandManager.CreateCommand<LoadUnitPlayerCommand>();
            // The command targets the unit on the confirmed tile, which is the transport, not the
            // unit being loaded.
            command = command.Init(tileModel.unit.uid);
            blackboard.commandManager.ExecuteCommand(command);
        }
    }
}
