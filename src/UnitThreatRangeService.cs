/*
 * Shows a unit's attack range as spawned marker objects on the match grid, then removes them
 * again. ShowThreatRange first clears the previous markers and highlights, then scans the whole
 * grid and instantiates attackableNonVisiblePrefab on each tile in the range's attackable set,
 * parented under visualsContainer. CleanUpRangeTiles hides the tile highlights for the stored
 * attack tiles and destroys every tracked marker; HideRange only calls it.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class UnitThreatRangeService : MonoBehaviour, IUnitThreatRangeService
    {
        [Inject (NamedInjection.TILE_HIGHLIGHTS_VIEW)] public TileHighlightsView tileHighlightsView { get; set; }
        [Inject] public IMatchGridService gridService { get; set; }
        [Inject] public ICurrentMatchService currentMatchService { get; set; }

        public Transform visualsContainer;
        public GameObject attackableNonVisiblePrefab;
        public GameObject nonVisiblePrefab;

        private TileModelCollection attackTiles;
        private List<GameObject> nonVisibleTiles;
        private List<GameObject> attackableNonVisibleTiles;
        public float viewUnit = 1.0f;

        /// <summary>
        /// Fields start as empty collections, so the cleanup in the first ShowThreatRange has
        /// nothing to hide or destroy.
        /// </summary>
        public UnitThreatRangeService()
        {
            attackTiles = new TileModelCollection();
            nonVisibleTiles = new List<GameObject>();
            attackableNonVisibleTiles = new List<GameObject>();
        }

        public void ShowThreatRange(UnitRange range)
        {
            CleanUpRangeTiles();
            nonVisibleTiles = new List<GameObject>();
            attackableNonVisibleTiles = new List<GameObject>();

            GridModel gridModel = currentMatchService.currentMatch.map.grid;
            // The attackable tiles are stored so the next cleanup knows which highlights to hide.
            attackTiles = new TileModelCollection(range.attackableTiles);

            // Scanning grid positions means only attackable tiles that exist in this grid get
            // markers, created in x-then-z order.
            for (int x = 0; x < gridModel.gridWidth; x++)
            {
                for (int z = 0; z < gridModel.gridHeight; z++)
                {
                    TileModel tileModel = gridModel.GetTileAt(x, z);

                    if (attackTiles.ContainsTile(tileModel))
                    {
                        GameObject nonVisibleTile;
                        Vector3 position = gridService.TileToWorld(tileModel.position);
                        // Every marker uses this fixed height instead of the y returned by
                        // TileToWorld.
                        position.y = 0.0477f;
                        nonVisibleTile = (GameObject)Instantiate(attackableNonVisiblePrefab, position, Quaternion.identity);
                        attackableNonVisibleTiles.Add(nonVisibleTile);
                        nonVisibleTile.transform.parent = visualsContainer;
                    }
                }
            }
        }

        public void HideRange()
        {
            CleanUpRangeTiles();
        }

        private void CleanUpRangeTiles()
        {
            // Hides highlights only for tiles from the last shown range; other highlights are left
            // alone.
            foreach (TileModel tileModel in attackTiles)
            {
                tileHighlightsView.HideHighlight(tileModel.position);
            }

            attackTiles.Clear();

            for (int i = 0; i < nonVisibleTiles.Count; i++)
            {
                DestroyObject(nonVisibleTiles[i]);
            }

            nonVisibleTiles.Clear();

            for (int i = 0; i < attackableNonVisibleTiles.Count; i++)
            {
                DestroyObject(attackableNonVisibleTiles[i]);
            }

            attackableNonVisibleTiles.Clear();
        }
    }
}
