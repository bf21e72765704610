using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// Marks the tiles an aura reaches, one marker per tile of the map at most.
	/// </summary>
	public class AuraTileHighlightsView : View
	{
		[Inject]
		public IMatchGridService gridService { get; set; }

		public GameObject auraTilePrefab;

		private int mapWidth;
		private int mapHeight;
		/// <summary>
		/// Keyed by the row-major tile index, so each tile has at most one marker.
		/// </summary>
		private readonly Dictionary<int, GameObject> shownTiles = new Dictionary<int, GameObject>();

		public void Init(MapModel map)
		{
			// Markers are cleared before the size changes, because their keys were built with the
			// old width.
			HideAll();
			mapWidth = map.width;
			mapHeight = map.height;
		}

		/// <summary>
		/// Tiles outside the map are left out.
		/// </summary>
		public void ShowTiles(IEnumerable<TileModel> tiles)
		{
			foreach (TileModel tile in tiles)
			{
				// The bounds check keeps indexes unique: an x past the width would land on a tile
				// in the next row.
				if (tile == null || tile.position.x < 0 || tile.position.y < 0 || tile.position.x >= mapWidth || tile.position.y >= mapHeight)
				{
					continue;
				}

				// Row-major: on a 10-wide map, tile (3, 2) gets 2 * 10 + 3 = 23.
				int index = tile.position.y * mapWidth + tile.position.x;
				if (shownTiles.ContainsKey(index))
				{
					continue;
				}

				GameObject marker = auraTilePrefab != null ? (GameObject)Instantiate(auraTilePrefab) : new GameObject();
				marker.name = string.Format("aura_x{0}_y{1}", tile.position.x, tile.position.y);
				marker.transform.parent = transform;
				marker.transform.position = gridService.TileToWorld(tile.position);
				shownTiles.Add(index, marker);
			}
		}

		public void HideAll()
		{
			foreach (GameObject marker in shownTiles.Values)
			{
				Destroy(marker);
			}
			// Cleared after the loop, because the dictionary can't change while it is being
			// enumerated.
			shownTiles.Clear();
		}
	}
}
