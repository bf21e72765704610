using System.Collections.Generic;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A path of tiles from a list of coordinates given as x, y pairs, for example [3, 4, 3, 5] is
	/// the tile at 3,4 then the tile at 3,5. A coordinate off the grid is skipped with an error.
	/// </summary>
	[TriggerValue("GetPath", "Path", TriggerCateogy.Tile, "path through ({0})")]
	public class GetPathValue : TriggerValue<List<TileModel>>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "Tile coordinates (x, y pairs)")]
		private List<int> coordinates
		{
			get { return GetParamValue<List<int>>(0); }
		}

		public override List<TileModel> GetValue()
		{
			GridModel grid = currentMatchService.currentMatch.map.grid;
			List<int> coords = coordinates;
			var path = new List<TileModel>();

			if (coords.Count % 2 != 0)
			{
				Logger.Error("Path coordinates must come in x, y pairs; the last value is ignored.");
			}

			for (int i = 0; i + 1 < coords.Count; i += 2)
			{
				TileModel tile = grid.GetTileAt(coords[i], coords[i + 1]);
				if (tile == null)
				{
					Logger.Error(string.Format("No tile at ({0}, {1}) for the path.", coords[i], coords[i + 1]));
					continue;
				}

				path.Add(tile);
			}

			return path;
		}
	}
}
