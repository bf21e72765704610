using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa.EntitySelectionSystem
{
    /// <summary>
    /// Works out the current unit's movement and attack ranges and shows the tile highlights of
    /// the selected state (movement, attack targets, attack range, area, load/unload). The shown
    /// set can be pushed while a sub-menu shows its own and popped back afterwards.
    /// </summary>
    public class UnitRangeViewManager : MoveOrActionManager
    {
        [Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]
        public TileHighlightsView tileHighlightsView { get; set; }

        [Inject]
        public ISwfUnitRangeGenerator unitRangeGenerator { get; set; }

        /// <summary>
        /// Dispatched with the new movement range whenever it is set, so click targets can follow
        /// it. Replaced on CleanUp, which drops its listeners.
        /// </summary>
        public Signal<TileModelCollection> onMovementRangeChanged = new Signal<TileModelCollection>();

        private Dictionary<TileModel, TileHighlightType> shownHighlights = new Dictionary<TileModel, TileHighlightType>();
        private readonly Stack<Dictionary<TileModel, TileHighlightType>> highlightsStack = new Stack<Dictionary<TileModel, TileHighlightType>>();
        private readonly Dictionary<TileModel, TileHighlightType> aoeReplacedHighlights = new Dictionary<TileModel, TileHighlightType>();
        private TileModel highlightsCenter;

        /// <summary>
        /// Tiles the current unit can walk to from its original tile this turn.
        /// </summary>
        public TileModelCollection GetUnitMovementRange()
        {
            UnitRange range = GetCurrentUnitRange();
            return range != null ? new TileModelCollection(range.walkableTiles) : new TileModelCollection();
        }

        /// <summary>
        /// Tiles the current unit can attack, from where it stands or after moving.
        /// </summary>
        public TileModelCollection GetUnitAttackRange()
        {
            UnitRange range = GetCurrentUnitRange();
            return range != null ? new TileModelCollection(range.attackableTiles) : new TileModelCollection();
        }

        public void SetMovementRange(TileModelCollection tiles, TileModel center)
        {
            ReplaceHighlights(TileHighlightType.Move, tiles, center);
            onMovementRangeChanged.Dispatch(tiles);
        }

        public void ShowAttackReticles(TileModelCollection tiles, TileModel center)
        {
            ReplaceHighlights(TileHighlightType.Attack, tiles, center);
        }

        public void ShowAttackRange(TileModelCollection tiles, TileModel center)
        {
            ReplaceHighlights(TileHighlightType.AttackRange, tiles, center);
        }

        /// <summary>
        /// Tiles holding a unit are load targets; empty ones are unload targets.
        /// </summary>
        public void SetLoadHightlights(TileModelCollection tiles, TileModel center)
        {
            highlightsCenter = center;
            foreach (TileModel tile in tiles)
            {
                SetHighlight(tile, tile.unit != null ? TileHighlightType.Load : TileHighlightType.Unload);
            }
        }

        /// <summary>
        /// Shows the area of an attack over what is shown; ClearAoe restores what it covered.
        /// </summary>
        public void ShowAoe(TileModelCollection tiles, TileModel center)
        {
            ClearAoe();
            highlightsCenter = center;
            foreach (TileModel tile in tiles)
            {
                TileHighlightType previous;
                shownHighlights.TryGetValue(tile, out previous);
                aoeReplacedHighlights[tile] = previous;
                SetHighlight(tile, TileHighlightType.AttackAOE);
            }
        }

        public void ClearAoe()
        {
            foreach (KeyValuePair<TileModel, TileHighlightType> replaced in aoeReplacedHighlights)
            {
                SetHighlight(replaced.Key, replaced.Value);
            }
            aoeReplacedHighlights.Clear();
        }

        /// <summary>
        /// Hides what is shown and keeps it for PopHighlights.
        /// </summary>
        public void PushHighlights()
        {
            highlightsStack.Push(new Dictionary<TileModel, TileHighlightType>(shownHighlights));
            HideAll();
        }

        public void PopHighlights()
        {
            HideAll();
            if (highlightsStack.Count == 0)
            {
                return;
            }

            foreach (KeyValuePair<TileModel, TileHighlightType> highlight in highlightsStack.Pop())
            {
                SetHighlight(highlight.Key, highlight.Value);
            }
        }

        public override void CleanUp()
        {
            base.CleanUp();
            HideAll();
            highlightsStack.Clear();
            onMovementRangeChanged = new Signal<TileModelCollection>();
        }

        private UnitRange GetCurrentUnitRange()
        {
            UnitModel unit = blackboard.unitManager.currentUnit;
            if (unit == null)
            {
                return null;
            }

            TileModel startTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile ?? unit.currentTile;
            if (startTile == null)
            {
                return null;
            }
            return unitRangeGenerator.GetRangePaths(unit, startTile);
        }

        /// <summary>
        /// Every tile showing this type that is not in the new set is hidden; the new set shows it.
        /// </summary>
        private void ReplaceHighlights(TileHighlightType type, TileModelCollection tiles, TileModel center)
        {
            highlightsCenter = center;
            List<TileModel> stale = new List<TileModel>();
            foreach (KeyValuePair<TileModel, TileHighlightType> highlight in shownHighlights)
            {
                if (highlight.Value == type && !tiles.ContainsTile(highlight.Key))
                {
                    stale.Add(highlight.Key);
                }
            }
            foreach (TileModel tile in stale)
            {
                SetHighlight(tile, TileHighlightType.None);
            }

            foreach (TileModel tile in tiles)
            {
                SetHighlight(tile, type);
            }
        }

        private void SetHighlight(TileModel tile, TileHighlightType type)
        {
            if (tile == null)
            {
                return;
            }

            if (type == TileHighlightType.None)
            {
                shownHighlights.Remove(tile);
                tileHighlightsView.HideHighlight(tile.position);
                return;
            }

            shownHighlights[tile] = type;
            Point2 center = highlightsCenter != null ? highlightsCenter.position : Point2.zero;
            tileHighlightsView.SetHighlight(type, tile.position, center);
        }

        private void HideAll()
        {
            foreach (TileModel tile in shownHighlights.Keys)
            {
                tileHighlightsView.HideHighlight(tile.position);
            }
            shownHighlights.Clear();
            aoeReplacedHighlights.Clear();
        }
    }
}
