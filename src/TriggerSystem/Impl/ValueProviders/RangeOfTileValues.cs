using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// Every grid tile in the rectangle with the two tiles at opposite corners, both included, row
	/// by row.
	/// </summary>
	[TriggerValue("RangeOfTiles", "Range of tiles", TriggerCateogy.Tile, "tiles from ({0}) to ({1})")]
	public class RangeOfTileValues : TriggerValue<TileModelCollection>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "From tile")]
		private TileModel cornerTile
		{
			get { return GetParamValue<TileModel>(0); }
		}

		[TriggerParam(1, "To tile")]
		private TileModel otherCornerTile
		{
			get { return GetParamValue<TileModel>(1); }
		}

		public override TileModelCollection GetValue()
		{
			GridModel grid = currentMatchService.currentMatch.map.grid;
			Point2 first = cornerTile.position;
			Point2 second = otherCornerTile.position;

			// Corner order does not matter: (5,2) and (3,4) both give x 3..5 and y 2..4, which is
			// nine positions.
			int minX = System.Math.Min(first.x, second.x);
			int maxX = System.Math.Max(first.x, second.x);
			int minY = System.Math.Min(first.y, second.y);
			int maxY = System.Math.Max(first.y, second.y);

			var tiles = new TileModelCollection();
			// y outer and x inner keep the row-by-row order.
			for (int y = minY; y <= maxY; y++)
			{
				for (int x = minX; x <= maxX; x++)
				{
					TileModel tile = grid.GetTileAt(x, y);
					// Positions with no tile are skipped, so the result may hold fewer tiles than
					// the rectangle's area.
					if (tile != null)
					{
						tiles.AddTile(tile);
					}
				}
			}

			return tiles;
		}
	}
}
