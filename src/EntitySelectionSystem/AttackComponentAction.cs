/*
 * Lets a unit pick and confirm an attack target, either directly or through an AoE sub-menu. Init
 * filters the attack range down to enemy tiles and wires them into a TileClickFlow: a first click
 * goes to OnAttackTileClicked, a second click on the same tile goes to OnConfirmMove, and a click
 * elsewhere while a target is selected goes to OnTileClicked. For AoE components the menu entry
 * pushes the highlight, tile-listener and menu stacks, opens a CONFIRM/Cancel sub-menu and routes
 * clicks to a second flow; cancel pops all three. currentMode decides which flow is reset or
 * preselected, and OnConfirmMove gathers enemy targets and executes an AttackUnitPlayerCommand.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
    public class AttackComponentAction : ComponentAction<AttackComponentModel>
    {
        /// <summary>
        /// Used to read the match grid when the menu entry is clicked.
        /// </summary>
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public ISwfPathfinder pathFinder { get; set; }

        /// <summary>
        /// Flow for the enemy tiles found in Init: a first click selects a tile and a second click
        /// on it confirms.
        /// </summary>
        private TileClickFlow tileClickFlow;
        /// <summary>
        /// Second flow used only while the AoE sub-menu is open; Init creates it with no tiles, and
        /// it gets tiles when the AoE entry is clicked.
        /// </summary>
        private TileClickFlow aoeTileClickFlow;
        /// <summary>
        /// Picks the randomly preselected target in OnAttackActionClicked.
        /// </summary>
        private System.Random rand;

        /// <summary>
        /// Kept so that a preselected target can highlight this entry.
        /// </summary>
        private AttackUnitAction normalAttackAction;
        /// <summary>
        /// The sub-menu CONFIRM entry, highlighted when a tile in the AoE flow is selected.
        /// </summary>
        private AttackUnitAction aoeAttackAction;

        /// <summary>
        /// Normal until the AoE sub-menu opens; reset to Normal by Init and by cancel.
        /// </summary>
        private AttackMode currentMode;

        enum AttackMode
        {
            Normal,
            Aoe
        }

        public override void Setup(SelectedStateManagersBlackboard mngrs)
        {
            base.Setup(mngrs);

            // Seeded with the current frame count, so setups on different frames produce different
            // sequences of preselected targets.
            rand = new System.Random(Time.frameCount);
        }

        public override void Init()
        {
            base.Init();

            currentMode = AttackMode.Normal;
            UnitModel unit = blackboard.unitManager.currentUnit;
            TileModelCollection tiles = blackboard.unitRangeViewManager.GetUnitAttackRange(); 
            // Only tiles holding a unit that is an enemy of the current unit are kept; the unit's
            // own tile is excluded.
            tiles = tiles
                .Where(t => t.unit != null && t.unit != unit && t.unit.IsEnemy(unit))
                .ToList();
            blackboard.reticleVisualsManager.SetAttackPreviewIcons(unit, associatedComponent);
            // While deploying, targets are kept only for components that can move and act, and
            // only where a smart path from the current location is longer than one tile; otherwise
            // the list is emptied.
            if (blackboard.isDeployMode)
            {
                if (associatedComponent.canMoveAndAct)
                {
                    tiles = tiles.Where(t => pathFinder.FindSmartPath(blackboard.unitPathAndLocationManager.currentLocation, t, unit).pathTiles.Count > 1).ToList();
                }
                else
                {
                    tiles = new TileModelCollection();
                }
            }

            // With no targets nothing is set up: no flows, reticles or menu entry. Because of
            // this, the handlers that use tileClickFlow are never registered.
            if (tiles.Count == 0)
            {
                return;
            }


            // Created here, before the menu entry exists, so that OnAttackActionClicked can call
            // SetupTiles on it later.
            aoeTileClickFlow = new TileClickFlow(blackboard.tileClickManager);

            tileClickFlow = new TileClickFlow(blackboard.tileClickManager);
            tileClickFlow.SetupTiles(tiles);
            tileClickFlow.tileClicked.AddListener(OnAttackTileClicked);
            tileClickFlow.confirmTileClicked.AddListener(OnConfirmMove);
            tileClickFlow.unrelatedTileClicked.AddListener(OnTileClicked);

            blackboard.unitRangeViewManager.ShowAttackReticles(tiles, blackboard.unitPathAndLocationManager.originalUnitLocationTile);
            blackboard.reticleVisualsManager.SetAttackPreviewIcons(unit, associatedComponent);

            normalAttackAction = new AttackUnitAction(null);
            normalAttackAction.associatedComponent = associatedComponent;

            // The menu entry is added for components that cannot move and act or that are AoE;
            // AoE ones choose their target through the AoE sub-menu.
            if (!associatedComponent.canMoveAndAct || associatedComponent.IsAoeAttack())
            {
                blackboard.actionMenuManager.AddAction(normalAttackAction, OnAttackActionClicked);
            }
        }

        private void OnAttackActionClicked(IUnitAction attackAction, bool isActive)
        {
            // If a target is already chosen, clicking the entry confirms it, and the flow's
            // confirmTileClicked signal then runs OnConfirmMove.
            if (tileClickFlow.selectedTile != null)
            {
                tileClickFlow.ConfirmMove();
            }
            else if (!isActive)
            {
                // Once the unit has moved, nothing happens here unless the component can move and
                // act.
                if (!blackboard.unitPathAndLocationManager.HasUnitMoved() ||
                   associatedComponent.canMoveAndAct)
                {
                    GridModel grid = currentMatchService.currentMatch.map.grid;
                    TileModel selectedTile = blackboard.unitPathAndLocationManager.currentLocation;
                    UnitModel unit = blackboard.unitManager.currentUnit;

                    // These are all tiles within the component's range of the current location,
                    // whatever is on them. The enemy subset is used only for preselection.
                    TileModelCollection tilesInAttackRange = grid.GetTilesInRange(selectedTile.position, associatedComponent.range);
                    TileModelCollection enemyTilesInAttackRange = tilesInAttackRange
                        .Where(t => t.unit != null && t.unit.IsEnemy(unit))
                        .ToList();

                    // The three pushes below are undone by OnCancelActionClicked. The AoE flow
                    // covers every tile in range, so empty or friendly tiles can also be the
                    // centre.
                    if (associatedComponent.IsAoeAttack())
                    {
                        blackboard.unitRangeViewManager.PushHighlights();
                        blackboard.unitRangeViewManager.ShowAttackRange(tilesInAttackRange, selectedTile);
                        blackboard.tileClickManager.PushTileListenersToStack();

                        aoeTileClickFlow.SetupTiles(tilesInAttackRange);
                        aoeTileClickFlow.tileClicked.AddListener(OnTileInAttackRangeClicked);
                        aoeTileClickFlow.confirmTileClicked.AddListener(OnConfirmMove);

                        blackboard.actionMenuManager.PushActionsStack();

                        // CONFIRM runs OnAoeAttackActionClicked, which confirms whatever the AoE
                        // flow has selected.
                        aoeAttackAction = new AttackUnitAction("CONFIRM");
                        blackboard.actionMenuManager.AddAction(aoeAttackAction, OnAoeAttackActionClicked);
                        blackboard.actionMenuManager.AddAction(new CancelUnitAction(), OnCancelActionClicked);
                        blackboard.actionMenuManager.ShowActionMenu();

                        // Set after the sub-menu is built, so the preselection below goes to the
                        // AoE flow.
                        currentMode = AttackMode.Aoe;
                    }

                    if (enemyTilesInAttackRange.Count > 0)
                    {
                        // rand.Next(0, n) returns 0 to n-1; with three enemies in range, index 0,
                        // 1 or 2 is picked. When there are no enemies, nothing is preselected.
                        TileModel randomTilePickedForDev = enemyTilesInAttackRange[rand.Next(0,enemyTilesInAttackRange.Count)];

                        if (currentMode == AttackMode.Aoe)
                        {
                            // SelectTile dispatches tileClicked, so this preselection also runs
                            // OnTileInAttackRangeClicked (or OnAttackTileClicked in the normal
                            // branch).
                            aoeTileClickFlow.SelectTile(randomTilePickedForDev);
                            blackboard.actionMenuManager.HighlightAction(aoeAttackAction);
                        }
                        else
                        {
                            tileClickFlow.SelectTile(randomTilePickedForDev);
                            blackboard.actionMenuManager.HighlightAction(normalAttackAction);
                        }
                    }

                }
            }
        }

        private void OnCancelActionClicked(IUnitAction unitAction, bool b)
        {
            // These pops match the three pushes in OnAttackActionClicked and restore highlights,
            // menu entries and tile listeners to how they were before the sub-menu.
            blackboard.unitRangeViewManager.PopHighlights();
            blackboard.actionMenuManager.PopActionsStack();
            blackboard.tileClickManager.PopTileListenersStack();

            currentMode = AttackMode.Normal;
        }

        private void OnAoeAttackActionClicked(IUnitAction unitAction, bool isActive)
        {
            // A click with isActive false does nothing here.
            if(isActive)
            {
                aoeTileClickFlow.ConfirmMove();
            }
        }

        private void OnTileInAttackRangeClicked(TileModel tileModel)
        {
            blackboard.actionMenuManager.HighlightAction(aoeAttackAction);

            SelectAttackTarget(tileModel);
        }

        protected void OnAttackTileClicked(TileModel tile)
        {
            // Clearing the AoE flow's selection keeps both flows from holding a target at the same
            // time.
            aoeTileClickFlow.ResetSelectedTile();
            UnitModel selectedUnit = blackboard.unitManager.currentUnit;
            TileModel originalUnitLocationTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile;
            TileModel currentLocation = blackboard.unitPathAndLocationManager.currentLocation;

            // If we are in deploy mode, the user is still allowed to move the unit to get better position
            // So instead of selecting a target, we want to try to move the unit to one of our targets.
            if (associatedComponent.IsTileInAttackDistance(currentLocation, tile) &&
                (!blackboard.isDeployMode || blackboard.unitPathAndLocationManager.HasUnitMoved()))
            {
                // If the unit can't move and attack, and the unit HAS moved in a previous action, it must have
                // selected a unit that was out of range for it's original location. Select a new path back to it's original
                // position and resume.
                if (!associatedComponent.canMoveAndAct && blackboard.unitPathAndLocationManager.HasUnitMoved())
                {
                    blackboard.unitPathAndLocationManager.RevertUnitLocation();
                    blackboard.movementPathManager.ClearMovementPath();

                    TileModelCollection movementRange = blackboard.unitRangeViewManager.GetUnitMovementRange();
                    blackboard.unitRangeViewManager.SetMovementRange(movementRange, blackboard.unitPathAndLocationManager.originalUnitLocationTile);
                }

                SelectAttackTarget(tile);
            }
            else
            {
                if (associatedComponent.canMoveAndAct)
                {
                    // The path is searched from the original tile, not the current one, and the
                    // target is selected only when a path is found.
                    if (blackboard.movementPathManager.ShowBestAttackPath(associatedComponent, originalUnitLocationTile, tile, selectedUnit))
                    {
                        SelectAttackTarget(tile);
                    }
                    else // If it can move, but the target is not within the ranges that have been previously stored, 
                    {    // something is wrong, as this tile cannot be clicked at all
                        tileClickFlow.ResetSelectedTile();
                        Logger.Error("Could not find path to target tile");
                    }
                }
                else
                {
                    // As in the first branch, a component that cannot move and act attacks from
                    // the original tile, so an earlier move is reverted and the movement range
                    // redrawn before the target is selected.
                    if (blackboard.unitPathAndLocationManager.HasUnitMoved())
                    {
                        blackboard.unitPathAndLocationManager.RevertUnitLocation();
                        blackboard.movementPathManager.ClearMovementPath();

                        TileModelCollection movementRange = blackboard.unitRangeViewManager.GetUnitMovementRange();
                        blackboard.unitRangeViewManager.SetMovementRange(movementRange, blackboard.unitPathAndLocationManager.originalUnitLocationTile);
                    }

                    SelectAttackTarget(tile);
                }
            }
        }

        private void SelectAttackTarget(TileModel selectedTile)
        {
            // A deploying unit has to move before any preview is shown, so the click is dropped by
            // resetting the selection in whichever flow currentMode points to.
            if (blackboard.isDeployMode && !blackboard.unitPathAndLocationManager.HasUnitMoved())
            {
                if (currentMode == AttackMode.Aoe)
                {
                    aoeTileClickFlow.ResetSelectedTile();
                }
                else
                {
                    tileClickFlow.ResetSelectedTile();
                }

                return;
            }

            // The old preview is cleared first so that extra targets from a previous centre are
            // not left behind.
            if(associatedComponent.IsAoeAttack())
            {
                blackboard.reticleVisualsManager.ClearDamagePreview(true);
                ShowAoeReticles(selectedTile);
            }

            blackboard.reticleVisualsManager.ShowDamagePreview(associatedComponent, selectedTile);
        }

        private void ShowAoeReticles(TileModel selectedTile)
        {
            UnitModel selectedUnit = blackboard.unitManager.currentUnit;

            MapModel mapModel = blackboard.selectionBlackboard.currentMatchService.currentMatch.map;
            
            // associatedComponent.aoe is a set of offsets applied to the centre tile's position.
            TileModelCollection tilesInAoeRange = 
                mapModel.grid.GetTilesByOffset(selectedTile.position, associatedComponent.aoe).ToList();

            blackboard.reticleVisualsManager.ClearAdditionalTargets();

            blackboard.unitRangeViewManager.ShowAoe(tilesInAoeRange, selectedTile);

            // The centre tile is excluded here because SelectAttackTarget previews it through
            // ShowDamagePreview; only enemies of the current unit are listed.
            List<UnitModel> unitsToBeAffected =
                tilesInAoeRange.Where(t => t.unit != null && t != selectedTile && t.unit.IsEnemy(selectedUnit)).Select(t => t.unit).ToList();
            blackboard.reticleVisualsManager.SetDamagePreviewOnUnit(unitsToBeAffected, associatedComponent);
        }

        private void OnTileClicked(TileModel tileModel)
        {
            // The flow fires this only when a target is selected and a tile outside its tiles is
            // clicked, and it resets its selection right after.
            blackboard.reticleVisualsManager.ClearDamagePreview(true);
            if (associatedComponent.IsAoeAttack())
            {
                blackboard.reticleVisualsManager.ClearAdditionalTargets();
                blackboard.unitRangeViewManager.ClearAoe();
            }        
        }

        private void OnConfirmMove(TileModel tile)
        {
            if (associatedComponent.IsAoeAttack())
            {
                blackboard.unitRangeViewManager.ClearAoe();
            }

            UnitModel selectedUnit = blackboard.unitManager.currentUnit;

            MapModel mapModel = blackboard.selectionBlackboard.currentMatchService.currentMatch.map;

            TileModelCollection tilesInAoeRange = 
                mapModel.grid.GetTilesByOffset(tile.position, associatedComponent.aoe).ToList();

            // Targets come only from the tiles at the aoe offsets around the confirmed tile, not
            // from that tile alone, so what is hit depends on what those offsets cover.
            List<int> targetUnitsIds = 
                tilesInAoeRange.Select(t => t.unit).Where(u => u != null && u.IsEnemy(selectedUnit)).Select(u => u.uid).ToList();

            AttackUnitPlayerCommand command = blackboard.commandManager.CreateCommand<AttackUnitPlayerCommand>();
            // The attacker's position is sent as the uid of the current unit's currentTile.
            command = command.Init(targetUnitsIds, selectedUnit.currentTile.uid, associatedComponent.id);
            blackboard.commandManager.ExecuteCommand(command);
        }
    }
}
