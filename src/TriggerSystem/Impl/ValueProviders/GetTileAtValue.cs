using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The tile of the match grid at the x, y coordinate; null off the grid.
	/// </summary>
	[TriggerValue("GetTileAt", "Tile at", TriggerCateogy.Tile, "tile at ({0}, {1})")]
	public class GetTileAtValue : TriggerValue<TileModel>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "X")]
		private int x
		{
			get { return GetParamValue<int>(0); }
		}

		[TriggerParam(1, "Y")]
		private int y
		{
			get { return GetParamValue<int>(1); }
		}

		public override TileModel GetValue()
		{
			return currentMatchService.currentMatch.map.grid.GetTileAt(x, y);
		}
	}
}
