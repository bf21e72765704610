/*
 * Stores a map's tiles in a dictionary keyed by a number packed from each tile's x and y, plus a
 * second dictionary from tile uid to that key, so tiles can be looked up by position or by uid.
 * AddTile and RemoveTile keep both dictionaries in step, and every neighbour, radius and offset
 * query reads tiles back through GetTileAt. Width and height only bound the search windows of the
 * queries and are not checked when tiles are added.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class GridModel
	{
		public int gridWidth { get; private set; }

		public int gridHeight { get; private set; }

		/// <summary>
		/// Maps a tile uid to the position key under which that tile sits in tileCache.
		/// </summary>
		private Dictionary<int, int> uidToTileModelKeyMap;

		private Dictionary<int, TileModel> tileCache;

		public GridModel(int width, int height)
		{
			gridWidth = width;
			gridHeight = height;

			Clear();
		}

		public void AddTile(TileModel tile)
		{
			// Adding a tile whose uid is already present overwrites both entries rather than
			// throwing.
			uidToTileModelKeyMap[tile.uid] = GetKeyForTile(tile);
			tileCache[uidToTileModelKeyMap[tile.uid]] = tile;
		}

		public void RemoveTile(TileModel tile)
		{
			// The uid must already be in the map, since the dictionary indexer throws
			// KeyNotFoundException otherwise. The cache entry is removed first because its key is
			// read from the uid map.
			tileCache.Remove(uidToTileModelKeyMap[tile.uid]);
			uidToTileModelKeyMap.Remove(tile.uid);
		}

		public TileModelCollection GetAllTiles()
		{
			// Returns a new collection whose order follows the dictionary's enumeration, not grid
			// order.
			return new TileModelCollection(new List<TileModel>(tileCache.Values));
		}

		public TileModelCollection GetAdjacentTiles(Point2 origin)
		{
			// Neighbours are added in the order north, south, west, east, and each bounds check
			// skips a direction that would leave the grid.
			TileModelCollection collection = new TileModelCollection();

			if (origin.y > 0)
			{
				collection.AddTile(GetTileAt(origin + Point2.north));
			}

			if (origin.y < gridHeight - 1)
			{
				collection.AddTile(GetTileAt(origin + Point2.south));
			}

			if (origin.x > 0)
			{
				collection.AddTile(GetTileAt(origin + Point2.west));
			}

			if (origin.x < gridWidth - 1)
			{
				collection.AddTile(GetTileAt(origin + Point2.east));
			}

			return collection;
		}

		public TileModelCollection GetEightAdjacentTiles(Point2 origin)
		{
			TileModelCollection collection = new TileModelCollection();

			// Scans the 3x3 block around origin column by column and skips cells outside the grid
			// as well as origin itself, so a corner yields at most three tiles and an inner cell
			// at most eight.
			for (int offsetX = -1; offsetX <= 1; offsetX++)
			{
				for (int offsetY = -1; offsetY <= 1; offsetY++)
				{
					if ((origin.x + offsetX >= 0) && (origin.x + offsetX < gridWidth) && (origin.y + offsetY >= 0) && (origin.y + offsetY < gridHeight) && !(offsetX == 0 && offsetY == 0))
					{
						collection.AddTile(GetTileAt(origin.x + offsetX, origin.y + offsetY));
					}
				}
			}

			return collection;
		}

		public TileModelCollection GetTilesInRadius(Point2 origin, int range)
		{
			// The search window is the square of side 2*range+1, clamped to the grid. For example,
			// origin (1,1) with range 3 on a 10x10 grid gives x and y from 0 to 4, and
			// GridDistance then trims that square to the tiles within range.
			Point2 min = new Point2(Mathf.Max(origin.x - range, 0), Mathf.Max(origin.y - range, 0));
			Point2 max = new Point2(Mathf.Min(origin.x + range, gridWidth - 1), Mathf.Min(origin.y + range, gridHeight - 1));
			TileModelCollection tilesInRange = new TileModelCollection();

			for (int i = min.x; i <= max.x; i++)
			{
				for (int j = min.y; j <= max.y; j++)
				{
					TileModel tileInRange = GetTileAt(i, j);
					// Empty cells in the window are skipped.
					if (tileInRange != null && Point2.GridDistance(tileInRange.position, origin) <= range)
					{
						tilesInRange.AddTile(tileInRange);
					}
				}
			}

			return tilesInRange;
		}

		// Get Tiles in range list, useful to get tiles in multiple radius around an origin point, for example in range extraction.
		public TileModelCollection GetTilesInRange(Point2 origin, List<int> range)
		{
			TileModelCollection tilesInRange = new TileModelCollection();
			
			// Each radius contributes only the tiles at exactly that distance, and AddRangeUnique
			// drops repeats. A list such as {1, 3} therefore yields a ring-shaped result that
			// leaves out the tiles at distance 2.
			foreach (int r in range)
			{
				var tilesInRadius = this.GetTilesInCircumference(origin, r);
				tilesInRange.AddRangeUnique(tilesInRadius);
			}

			return tilesInRange;
		}

		/// <summary>
		/// Uses the same clamped window as GetTilesInRadius but keeps only tiles whose distance
		/// equals radius exactly, so radius 0 yields the origin tile if one is there.
		/// </summary>
		public TileModelCollection GetTilesInCircumference(Point2 origin, int radius)
		{
			Point2 min = new Point2(Mathf.Max(origin.x - radius, 0), Mathf.Max(origin.y - radius, 0));
			Point2 max = new Point2(Mathf.Min(origin.x + radius, gridWidth - 1), Mathf.Min(origin.y + radius, gridHeight - 1));
			TileModelCollection tilesInCircumference = new TileModelCollection();

			for (int i = min.x; i <= max.x; i++)
			{
				for (int j = min.y; j <= max.y; j++)
				{
					TileModel tileInCircumference = GetTileAt(i, j);
					if (tileInCircumference == null)
					{
						continue;
					}
					int distance = Point2.GridDistance(tileInCircumference.position, origin);
					if (distance == radius)
					{
						tilesInCircumference.AddTile(tileInCircumference);
					}
				}
			}

			return tilesInCircumference;
		}

		public TileModelCollection GetTilesByOffset(Point2 origin, List<Point2> offsets)
		{
			TileModelCollection tilesInOffsets = new TileModelCollection();

			// Offsets are relative to origin, and positions with no tile, including positions off
			// the grid, are skipped.
			foreach (var offset in offsets)
			{
				TileModel foundTile = GetTileAt(origin + offset);

				if (foundTile == null)
				{
					continue;
				}

				tilesInOffsets.AddTile(foundTile);
			}

			return tilesInOffsets;
		}

		public TileModelCollection GetTilesByOffset(Point2 origin, params Point2[] offsets)
		{
			return GetTilesByOffset(origin, new List<Point2>(offsets));
		}

		public TileModel GetTileByUid(int uid)
		{
			// An unknown uid is logged as an error and returns null instead of throwing.
			if (!uidToTileModelKeyMap.ContainsKey(uid))
			{
				Logger.Error("There is no tile in the grid with uid " + uid);
				return null;
			}

			return tileCache[uidToTileModelKeyMap[uid]];
		}

		public TileModel GetTileAt(int x, int y)
		{
			// Positions outside the grid just produce keys with no entry, so null is returned.
			int key = GetKeyForTile(x, y);

			if (!tileCache.ContainsKey(key))
			{
				return null;
			}

			return tileCache[key];
		}

		public TileModel GetTileAt(Point2 point)
		{
			return GetTileAt(point.x, point.y);
		}

		private int GetKeyForTile(TileModel tile)
		{
			return GetKeyForTile(tile.position.x, tile.position.y);
		}

		private int GetKeyForTile(int x, int y)
		{
			// Packs the position into one int, so (3, 7) becomes 15007. Keys stay distinct while y
			// lies between 0 and 4999.
			return x * 5000 + y;
		}

		public void Clear()
		{
			// Replacing both dictionaries drops every tile, and the constructor relies on this
			// call to create them.
			tileCache = new Dictionary<int, TileModel>();
			uidToTileModelKeyMap = new Dictionary<int, int>();
		}
	}
}
