/*
 * Builds, draws and records the selected unit's planned path. SetMovementPath and
 * ShowBestAttackPath search with the pathfinder, and StoreIfValidPath checks the end tile. The
 * SwfPath overload of SetMovementPath draws the path, keeps it in moveAndActionPath and moves the
 * blackboard's current location to its last tile. While a drag is active, both search methods
 * return true without touching the stored path. ClearMovementPath removes the drawing and reverts
 * the unit location, and SetMovementToCommand copies the stored path's tile uids into a command.
 */
using System.Linq;
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
    public class MovementPathManager : MoveOrActionManager
    {
        [Inject]
        public ISwfPathfinder pathFinder { get; set; }

        [Inject]
        public IUnitIndicatorsService unitIndicatorsService { get; set; }
        
        /// <summary>
        /// Set by SetMovementPath(SwfPath) and nulled by ClearMovementPath; when it is null,
        /// SetMovementToCommand passes null uids.
        /// </summary>
        public SwfPath moveAndActionPath;

        public override void CleanUp()
        {
            base.CleanUp();
            
            ClearMovementPath();
        }

        public bool SetMovementPath(TileModel origin, TileModel goal, UnitModel unit)
        {
            // During a drag this returns true without clearing or replacing the path the drag
            // built.
            if (blackboard.dragCurrentlyActive)
                return true;

            unitIndicatorsService.SetUnitReadyState(unit, false);
            ClearMovementPath();
            var searchPath = pathFinder.FindSmartPath(origin, goal, unit);
            
            // A one-tile path holds only the origin, so it counts as no movement.
            bool upcastResult = searchPath.isPathValid && searchPath.pathTiles.Count > 1;

            return StoreIfValidPath(unit, searchPath, upcastResult);
        }
        
        //for attack tiles only
        public bool ShowBestAttackPath(AttackComponentModel acm, TileModel origin, TileModel targetTile, UnitModel unit)
        {
            if (blackboard.dragCurrentlyActive)
                return true;

            ClearMovementPath();

            // Outside deploy mode an adjacent target needs no move; the old path has already been
            // cleared above.
            if (origin.IsAdjacent(targetTile) && !blackboard.isDeployMode)
            {
                return true;            
            }

            // Direct attacks use the plain path search toward the target tile itself.
            if (!acm.IsIndirectAttack())
            {
                return SetMovementPath(origin, targetTile, unit);
            }

            bool upcastResult = true;
            SwfPath movePath = null;
            int shortestDist = int.MaxValue;
            TileModel attackFromTile = null;
            // Picks the walkable tile nearest the unit that is empty or holds the unit itself, is
            // at an exact firing range from the target and can be reached. Ties keep the first
            // tile found, because the comparison is strict.
            foreach (TileModel tileToConsider in unit.activeRange.walkableTiles)
            {
                int dist = tileToConsider.Distance(unit.currentTile);
                if (tileToConsider.unit == null || tileToConsider.unit == unit)
                {
                    if (dist < shortestDist
                        && SatisfiesMinimumRange(tileToConsider, targetTile, acm)
                        && IsTileInAttackRange(tileToConsider, targetTile, acm)
                        && pathFinder.FindSmartPath(unit.currentTile, tileToConsider, unit).isPathValid
                        )
                    {
                        attackFromTile = tileToConsider;
                        shortestDist = dist;
                    }
                }
            }

            // The search is repeated for the chosen tile to get the path itself.
            if (attackFromTile != null)
            {
                var path = pathFinder.FindSmartPath(unit.currentTile, attackFromTile, unit);
                if (path.isPathValid)
                {
                    movePath = path;
                    upcastResult &= movePath.isPathValid && movePath.pathTiles.Count > 1;
                }
            }

            // If no firing tile or no valid path was found, nothing is drawn and the method
            // returns false.
            if (movePath == null)
                return false;
            return StoreIfValidPath(unit, movePath, upcastResult);
        }

        private bool StoreIfValidPath(UnitModel unit, SwfPath candidatePathToTargetUnit, bool pathIsValid)
        {
            if (candidatePathToTargetUnit.pathTiles.Count > 0)
            {
                TileModel lastTile = candidatePathToTargetUnit.pathTiles.Last();

                // Even a valid search is rejected, and nothing is stored, when the unit cannot end
                // movement on the last tile.
                pathIsValid &= unit.CanEndMovementOnTile(lastTile);                

                // In deploy mode, a path that ends on the unit's original tile is rejected
                // outright.
                if (blackboard.isDeployMode)
                {
                    TileModel ogTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile;
                    if (ogTile == lastTile)
                        return false;
                }

                if (pathIsValid)
                {
                    SetMovementPath(candidatePathToTargetUnit);
                }
            }

            return pathIsValid;
        }

        public void SetMovementPath(SwfPath path)
        {
            DrawMovementPath(path.pathTiles);
            moveAndActionPath = path;
            //move unit to final tile
            blackboard.unitPathAndLocationManager.currentLocation = moveAndActionPath.pathTiles.Last();
        }

        /// <summary>
        /// Passes if the distance reaches at least one listed range; for example, distance 3 with
        /// ranges {2,3} passes.
        /// </summary>
        private bool SatisfiesMinimumRange(TileModel firingTile, TileModel targetTile, AttackComponentModel acm)
        {
            return acm.range.Any(range => firingTile.Distance(targetTile) >= range);
        }

        private bool IsTileInAttackRange(TileModel firingTile, TileModel targetTile, AttackComponentModel acm)
        {
            if (firingTile == null || targetTile == null)
                return false;

            // Needs an exact match: ranges {2,3} accept distances 2 and 3 but not 4.
            return acm.range.Any(range => firingTile.Distance(targetTile) == range);            
        }

        #region Utility
        private void DrawMovementPath(TileModelCollection pathTiles)
        {
            // In this deploy, only the end tile's position goes to the confirm indicator;
            // otherwise the whole path is drawn.
            if (blackboard.isDravavikDeploy)
            {
                TileModel lastTile = pathTiles[pathTiles.Count - 1];
                blackboard.selectionBlackboard.updateMovementConfirmIndicatorSignal.Dispatch(lastTile.position);
            }
            else
            {
                blackboard.selectionBlackboard.updateMovementPathSignal.Dispatch(pathTiles);
            }
        }

        public void ClearMovementPath()
        {
            blackboard.selectionBlackboard.clearMovementPathSignal.Dispatch();
            moveAndActionPath = null;

            // Calls RevertUnitLocation, which undoes the location change that SetMovementPath
            // made.
            blackboard.unitPathAndLocationManager.RevertUnitLocation();
        }

        #endregion

        public void SetMovementToCommand(BaseMoveOrActUnitPlayerCommand command)
        {
            UnitModel attackUnit = blackboard.unitManager.currentUnit;

            System.Collections.Generic.List<int> pathUids = null;
            if (moveAndActionPath != null)
            {
                pathUids = moveAndActionPath.pathTiles.GetPathUids();
            }

            command.InitMovement(attackUnit.uid, pathUids, blackboard.isDravavikDeploy);
        }
    }
}
