/*
 * One grid cell holding optional terrain, unit and loot, where equality and hashing use position,
 * not uid.
 */
namespace RalveZa
{
	public class TileModel
	{
		public readonly int uid;

		public readonly Point2 position;

		public TerrainModel terrain;

		public UnitModel unit;

		public LootModel loot;

		public TileModel(int uid, int x, int y)
		{
			this.uid = uid;
			this.position = new Point2(x, y);
		}

		public int Distance(TileModel otherModel)
		{
			return Point2.GridDistance(position, otherModel.position);
		}

		#region Overrides


		public override bool Equals(object obj)
		{
			if (ReferenceEquals(null, obj)) return false;
			if (ReferenceEquals(this, obj)) return true;
			// Only objects of exactly the same type compare equal, so a subclass instance never
			// equals a base instance.
			if (obj.GetType() != GetType()) return false;
			return Equals((TileModel)obj);
		}

		/// <summary>
		/// Equality compares position only, and GetHashCode below uses position only as well.
		/// </summary>
		protected bool Equals(TileModel other)
		{
			return position.x == other.position.x && position.y == other.position.y;
		}

		public override int GetHashCode()
		{
			// Combines x and y into one hash, so (2, 3) gives 2*397 ^ 3 = 793.
			int hash = position.x.GetHashCode();
			hash = (hash * 397) ^ position.y.GetHashCode();
			return hash;
		}

		public override string ToString()
		{
			return string.Format("[{0} ({1},{2})]", terrain, position.x, position.y);
		}

		public bool IsAdjacent(TileModel selectedTile)
		{
			// True only at distance exactly 1, so a tile is not adjacent to itself.
			return Distance(selectedTile) == 1;
		}

		public bool ConcealsUnits()
		{
			// terrain must be set, since this reads terrain.id directly.
			if (terrain.id == "wood" || terrain.id == "reef" || terrain.id == "mist")
			{
				return true;
			}

			return false;
		}

		#endregion
	}
}
