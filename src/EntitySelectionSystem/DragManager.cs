using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
    /// <summary>
    /// Builds a move path from a single-finger drag over the map, growing it one adjacent tile at a
    /// time while the total cost stays within the unit's move points, and turns a drag onto an
    /// enemy into an attack preview.
    /// </summary>
    public class DragManager : MoveOrActionManager
    {
        [Inject]
        public IMatchCameraService matchCameraService { get; set; }
        [Inject]
        public IMatchGridService gridService { get; set; }
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }
        [Inject]
        public IMatchPlayers matchPlayers { get; set; }
        [Inject]
        public IMovementCostDataProvider movementCostData { get; set; }
        [Inject]
        public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }
        [Inject]
        public TileDraggedOntoSignal tileDraggedToSignal { get; set; }
        /// <summary>
        /// True only when the last drag step landed on an enemy that can be attacked from the path
        /// end; it keeps DraggingEnded from resetting the path.
        /// </summary>
        private bool haveDraggedOntoEnemy;
        private SwfPath currentDragPath;
        private bool canDrag;
        private MapSearchSpaceInfo mapSearchSpaceInfo;
        /// <summary>
        /// Stays false until the path has grown or backtracked at least once; until then a drag
        /// must start on or next to the path, or it ends at once.
        /// </summary>
        private bool haveDraggedToAtLeastOneValidTile = false;
        private TileModel lastTileDraggedTo = null;
        private Vector2 startDragPos;

        /// <summary>
        /// Starts from a cleared state, so no drag handlers are subscribed until a drag begins
        /// inside the playable area.
        /// </summary>
        public override void Init()
        {
            base.Init();
            
            ClearDragVariables();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            EasyTouch.On_DragStart += OnDragStart;
        }

        public override void CleanUp()
        {
            base.CleanUp();
            
            ClearDragVariables();
        }
        
        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            EasyTouch.On_DragStart -= OnDragStart;
        }
        #region Drag Start

        private void ClearDragVariables()
        {
            mapSearchSpaceInfo = null;
            currentDragPath = null;
            canDrag = false;
            haveDraggedToAtLeastOneValidTile = false;
            lastTileDraggedTo = null;
            OnExitDragState();
        }

        private void ResetHaveDraggedOntoEnemy()
        {
            haveDraggedOntoEnemy = false;            
        }

        private void OnDragStart(Gesture gesture)
        {
            // Only the first finger can start a drag; extra fingers are ignored.
            if (gesture.fingerIndex != 0)
            {
                return;
            }

            // Stored before any early return so OnDrag can ignore move events still at the press
            // point.
            startDragPos = gesture.position;
            
            if (!blackboard.dragIsAllowed)
            {
                return;
            }

            UnitModel selectedUnit = blackboard.unitManager.currentUnit;
            if (selectedUnit == null || selectedUnit.movedThisTurn || selectedUnit.IsEnemy(matchPlayers.localPlayer))
            {
                return;
            }

            if (blackboard.isDravavikDeploy)
            {
                return;
            }
            
            //IsInPlayableArea
            var touch = gesture.position;
            // Screen pixels are divided by the screen size to get viewport coordinates in 0..1.
            Vector3 pos = matchCameraService.ViewportToWorldPosOnMap(touch.x / Screen.width, touch.y / Screen.height);
            if (gridService.IsInPlayableArea(pos))
                OnEnterDragState();
        }

        private void OnEnterDragState()
        {
            lastTileDraggedTo = null;
            haveDraggedToAtLeastOneValidTile = false;
            canDrag = true;

            // Built fresh for each drag so step costs use the current grid and the currently
            // selected unit.
            mapSearchSpaceInfo =
                new PathfindingSearchSpaceInformation(movementCostData, currentMatchService.currentMatch.map.grid,
                    blackboard.unitManager.currentUnit);

            //if we are entering the dragging state and the player has already selected a path to drag from, set the current drag path to that path.
            if (blackboard.movementPathManager.moveAndActionPath != null)
            {
                currentDragPath = blackboard.movementPathManager.moveAndActionPath;
            }

            //if we specifically move + attack, then our current path is going to be a path with the move indicator. However, the visuals are telling us that we are dragging to attack.
            //so just start a new path
            if (currentDragPath == null || currentDragPath.pathTiles.Count <= 1)
            {
                // A new path starts as just the unit's current location, so its first tile is also
                // its unit location.
                var initTile = blackboard.unitPathAndLocationManager.currentLocation;
                currentDragPath = new SwfPath(new TileModelCollection().AddTile(initTile),
                    initTile,
                    blackboard.unitManager.currentUnit,
                    movementCostData
                );
            }

            // Drag and drag-end handlers are live only while in the drag state; OnExitDragState
            // removes them again.
            EasyTouch.On_Drag += OnDrag;
            EasyTouch.On_DragEnd += OnDragEnd;
        }

        private void OnExitDragState()
        {
            EasyTouch.On_Drag -= OnDrag;
            EasyTouch.On_DragEnd -= OnDragEnd;

            // Cleared here because OnDragTileSelected sets it on every tile the finger reaches.
            blackboard.dragCurrentlyActive = false;
            haveDraggedToAtLeastOneValidTile = false;
        }

        #endregion

        #region Path Handling

        /// <summary>
        /// Cuts the path back to the tiles before the chosen one, then appends that tile again
        /// through UpdateDragPath. Example: path A,B,C,D and tile B gives A, then A,B.
        /// </summary>
        private void BacktrackToTileAlongPath(TileModel selectedTile)
        {
            int selectectTileIndex = currentDragPath.pathTiles.ToList().IndexOf(selectedTile);
            
            TileModelCollection tilesLeadingUpToAndIncludingNewTile = new TileModelCollection();
            for (int i = 0; i < selectectTileIndex; i++)
            {
                tilesLeadingUpToAndIncludingNewTile.AddTile(currentDragPath.pathTiles[i]);
            }
            
            //unit location is at the last tile of the new path
            currentDragPath = new SwfPath(tilesLeadingUpToAndIncludingNewTile,
                selectedTile,
                blackboard.unitManager.currentUnit,
                movementCostData);
            
            UpdateDragPath(selectedTile);
        }

        /// <summary>
        /// A drag counts as a move only if it touches the path or is one tile from its first or
        /// last tile.
        /// </summary>
        private bool CheckIfTryingToDragMove(TileModel selectedTile)
        {
            return
                currentDragPath.pathTiles.Contains(selectedTile) 
                || currentDragPath.pathTiles.First().Distance(selectedTile) == 1
                || currentDragPath.pathTiles.Last().Distance(selectedTile) == 1
                ;

        }

        private void OnDragTileSelected(TileModel selectedTile)
        {
            // Set before the canDrag check so MovementPathManager leaves the path to the drag
            // while the finger is down.
            blackboard.dragCurrentlyActive = true;
            if (!canDrag)
                return;

            //we're tapping/dragging on the same tile.
            if (lastTileDraggedTo == selectedTile)
                return;

            //user is dragging with existing path length > 0. Reset that flag.
            ResetHaveDraggedOntoEnemy();

            //dragging to the unit's current location, dont do anything
            if (currentDragPath.pathTiles.Last() == selectedTile)
                return;

            if (currentDragPath.pathTiles.Contains(selectedTile))
            {
                BacktrackToTileAlongPath(selectedTile);
                return;
            }

            //if this is the first time the PLAYER drags to the selected tile, make sure the tile is adjacent to their current location
            if (!haveDraggedToAtLeastOneValidTile)
            {
                bool tryingToMove = CheckIfTryingToDragMove(selectedTile);
                // Briefly false while the first step is checked, so DraggingEnded and any
                // listeners it fires see a drag that is not active.
                blackboard.dragCurrentlyActive = false;
                if (!tryingToMove)
                {
                    DraggingEnded();
                    return;
                }

                blackboard.dragCurrentlyActive = true;
            }

            //new location is not adjacent, do not do anything
            if (currentDragPath.pathTiles.Count > 0 &&
                !currentDragPath.pathTiles.Last().IsAdjacent(selectedTile))
                return;

            //if this is an enemy tile, show the damage preview of attack on target unit
            if (selectedTile.unit != null && selectedTile.unit.IsEnemy(blackboard.unitManager.currentUnit))
            {
                DragOntoEnemy(selectedTile);
                return;
            }

            // The cost of the proposed step is added to the cost so far and compared with move
            // points. Example: cost 3, step 2, 4 move points gives 5 > 4, so the tile is refused.
            int newPathCost = (int) (currentDragPath.totalCost
                                     + mapSearchSpaceInfo.GetCost(currentDragPath.pathTiles.Last(), selectedTile));
            if (newPathCost > blackboard.unitManager.currentUnit.movePoints)
                return;


            //everything is ok, update the path
            UpdateDragPath(selectedTile);
        }

        /// <summary>
        /// Sets haveDraggedOntoEnemy only if the attack works from the end of the path: a moved
        /// path needs move-and-act and a free end tile, and an indirect attack must reach the
        /// target from that tile.
        /// </summary>
        private void DragOntoEnemy(TileModel selectedTile)
        {
            AttackComponentModel acm = blackboard.unitManager.currentUnit
                .GetComponent<AttackComponentModel>();

            bool upcastResult = true;
            if (currentDragPath.pathTiles.Count > 1)
            {
                upcastResult &= acm.canMoveAndAct;
                upcastResult &= currentDragPath.pathTiles.Last().unit == null;
            }

            if (acm.IsIndirectAttack())
            {
                upcastResult &= acm.IsTileInAttackDistance(currentDragPath.pathTiles.Last(), selectedTile);
            }

            haveDraggedOntoEnemy = upcastResult;

            if(upcastResult)
            {
                // Recorded only on success, so dragging to the same enemy again after a failure is
                // checked again.
                lastTileDraggedTo = selectedTile;
                //update damage preview on the targeted unit
                blackboard.tileClickManager.OnTileClicked(selectedTile); 
            }
        }

        #endregion

        #region Drag and End

        private void OnDrag(Gesture gesture)
        {
            // Only one finger on screen may steer the path; a second touch pauses it.
            if(gesture.fingerIndex != 0 || gesture.touchCount != 1)
                return;

            //fixes some bug
            if (gesture.position == startDragPos)
            {
                return;
            }
            
            Point2 tilePos = matchCameraService.MouseToTilePosOnMap();
            TileModel selectedTile = currentMatchService.currentMatch.map.grid.GetTileAt(tilePos);
            if (selectedTile == null)
                return;

            UnitRange cachedRange = blackboard.unitManager.currentUnit.activeRange;

            // Attack range is also accepted so an enemy just outside movement range can still be
            // dragged onto.
            bool isTileInActiveRange = cachedRange.IsLocationInMovementRange(selectedTile) ||
                                       cachedRange.IsLocationInAttackRange(selectedTile);

            //the tile the user is dragging over is not in the unit's movement range, do not do anything
            if (!isTileInActiveRange)
            {
                return;
            }

            OnDragTileSelected(selectedTile);
        }

        private void OnDragEnd(Gesture gesture)
        {
            DraggingEnded();
        }

        private void DraggingEnded()
        {
            if (currentDragPath == null)
                return;

            // After a drag onto an enemy the path and attack preview are kept as they are.
            if (!haveDraggedOntoEnemy)
            {
                if (currentDragPath.pathTiles.Count <= 1 || !haveDraggedToAtLeastOneValidTile)
                {
                    //user doesnt want to do anything and reset back to unit enabled state. Also reset the selected tile.
                    if (haveDraggedToAtLeastOneValidTile)
                    {
                        // Reached only when the path has fallen back to one tile after at least
                        // one valid step.
                        blackboard.ResetUnitPathingAndActions(true);
                    }
                }
            }

            OnExitDragState();
        }

        private void UpdateDragPath(TileModel selectedTile)
        {
            lastTileDraggedTo = selectedTile;
            //set the flag that we've dragged to a valid tile
            haveDraggedToAtLeastOneValidTile = true;

            // The new path ends at the added tile, which becomes the unit's shown location.
            currentDragPath = new SwfPath(currentDragPath.pathTiles.AddTile(selectedTile),
                selectedTile,
                blackboard.unitManager.currentUnit,
                movementCostData);

            blackboard.movementPathManager.SetMovementPath(currentDragPath);
            UpdateMovementRange();
            // Run after the path is stored so tile click listeners see the updated path and
            // location.
            blackboard.tileClickManager.OnTileClicked(selectedTile);
            
            tileDraggedToSignal.Dispatch(selectedTile);
        }

        #endregion

        #region MovementRange

        /// <summary>
        /// Redraws the remaining movement range from the end of the drag path, using the path cost
        /// so far.
        /// </summary>
        private void UpdateMovementRange()
        {
            blackboard.actionMenuManager.HideActionMenu();

            UnitModel unit = blackboard.unitManager.currentUnit;
            TileModel refTile = blackboard.unitPathAndLocationManager.currentLocation;
            TileModel currTile = unit.currentTile;
            // Units that are not on the map get no range.
            if (unit.currentTile != null)
            {
                //currentTile is checked in the UnitRange computer to make sure it doesnt encounter a unit, so set it before generating the ranges
                unit.currentTile = refTile;

                UnitRange range =
                    unitRangeGenerator.GetRangePaths(unit, refTile, currentDragPath.totalCost);
                TileModelCollection tilesWithoutOtherUnits =
                    (TileModelCollection)range.walkableTiles.Where(t => t.unit == null).ToList();

                blackboard.unitRangeViewManager.SetMovementRange(tilesWithoutOtherUnits, refTile);

                // Restores the real tile so the temporary location only affects range generation.
                unit.currentTile = currTile;
            }
        }

        #endregion
    }
}
