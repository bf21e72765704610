/*
 * Ordered set of tiles: a list keeps insertion order for enumeration and indexing, and a
 * dictionary keyed by uid gives fast membership checks. Every add goes through AddTile, which logs
 * and ignores a uid already present, so the two structures hold the same tiles. The implicit
 * conversions to and from List<TileModel> copy the tiles into a new container.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace RalveZa
{
	public class TileModelCollection : IEnumerable<TileModel>
	{
		#region keeping it private

		private List<TileModel> tiles;

		private Dictionary<int, TileModel> tileMap;

		#endregion

		public TileModelCollection()
		{
			tiles = new List<TileModel>();
			tileMap = new Dictionary<int, TileModel>();
		}

		public TileModelCollection(TileModelCollection other)
		{
			// Copies the containers but not the tiles, so both collections share the same
			// TileModel objects.
			tiles = new List<TileModel>(other.tiles);
			tileMap = new Dictionary<int, TileModel>(other.tileMap);
		}

		public TileModelCollection(List<TileModel> tiles)
		{
			this.tiles = new List<TileModel>();
			this.tileMap = new Dictionary<int, TileModel>();

			foreach (TileModel tile in tiles)
			{
				AddTile(tile);
			}
		}

		public TileModelCollection(TileModel tile)
		{
			tiles = new List<TileModel>();
			tileMap = new Dictionary<int, TileModel>();
			AddTile(tile);
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public int Count
		{
			get { return tiles.Count; }
		}

		public TileModelCollection AddTile(TileModel tile)
		{
			// A duplicate uid is logged as an error and leaves the collection unchanged. Returning
			// this lets calls be chained.
			if (tileMap.ContainsKey(tile.uid))
			{
				Logger.Error("Tile already exists: " + tile + "(" + tile.uid + ")");
			}
			else
			{
				tiles.Add(tile);
				tileMap[tile.uid] = tile;
			}

			return this;
		}

		public void RemoveTile(TileModel tile)
		{
			// List removal uses TileModel.Equals, which matches by position, while the map is
			// keyed by uid.
			tiles.Remove(tile);

			if (!tileMap.ContainsKey(tile.uid))
			{
				Logger.Warn("Tile uid '" + tile.uid + "' does not exist in collection!");
			}
			else
			{
				tileMap.Remove(tile.uid);
			}
		}

		public void Clear()
		{
			tileMap.Clear();
			tiles.Clear();
		}

		public bool ContainsKey(int uid)
		{
			return tileMap.ContainsKey(uid);
		}

		public bool ContainsTile(TileModel tile)
		{
			return tileMap.ContainsKey(tile.uid);
		}

		public bool ContainsTile(int x, int y)
		{
			// Scans the list linearly, unlike the uid checks, which use the dictionary.
			return tiles.Any(tile => tile.position.x == x && tile.position.y == y);
		}

		/// <summary>
		/// Can be usedin a foreach loop, or to access the List
		/// </summary>
		public IEnumerator<TileModel> GetEnumerator()
		{
			return tiles.GetEnumerator();
		}

		public TileModel this[int i]
		{
			get { return tiles[i]; }
		}

		public void AddRangeUnique(IEnumerable<TileModel> tileRange)
		{
			foreach (TileModel tile in tileRange)
			{
				// Duplicates are skipped silently here, whereas AddRange hands them to AddTile,
				// which logs an error for each.
				if (!ContainsKey(tile.uid))
				{
					AddTile(tile);
				}
			}
		}

		public void AddTileUnique(TileModel tile)
		{
			if (!ContainsKey(tile.uid))
			{
				AddTile(tile);
			}
		}

		public List<int> GetAllUids()
		{
			return tiles.Select(tile => tile.uid).ToList();
		}

		public TileModelCollection GetRange(int start, int count = -1)
		{
			// A count of -1 takes everything from start to the end, so with 5 tiles GetRange(2)
			// returns the last 3.
			return new TileModelCollection(tiles.GetRange(start, count == -1 ? tiles.Count - start : count));
		}

		public List<int> GetPathUids()
		{
			// Gives the same result as GetAllUids: the uids in list order.
			return tiles.ConvertAll(tile => tile.uid);
		}

		public void AddRange(TileModelCollection tilesToAdd)
		{
			foreach (TileModel tile in tilesToAdd)
			{
				AddTile(tile);
			}
		}

		public void RemoveAll(Predicate<TileModel> p)
		{
			// Map entries are removed first, using the tiles the predicate matches before the list
			// is changed.
			foreach (TileModel tile in tiles.FindAll(p))
			{
				tileMap.Remove(tile.uid);
			}
			tiles.RemoveAll(p);
		}

		public override string ToString()
		{
			return ListUtil.PrintElements<TileModel>(tiles);
		}

		public static implicit operator List<TileModel>(TileModelCollection tileCollection)
		{
			return new List<TileModel>(tileCollection.tiles);
		}

		public static implicit operator TileModelCollection(List<TileModel> tiles)
		{
			return new TileModelCollection(tiles);
		}
	}
}
