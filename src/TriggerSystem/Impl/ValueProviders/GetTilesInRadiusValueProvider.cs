using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The grid tiles within the given walking distance of a tile.
	/// </summary>
	[TriggerValue("GetTilesInRadius", "Tiles in radius", TriggerCateogy.Tile, "tiles within ({1}) of ({0})")]
	public class GetTilesInRadiusValueProvider : TriggerValue<TileModelCollection>
	{
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[TriggerParam(0, "Center tile")]
		private TileModel centerTile
		{
			get { return GetParamValue<TileModel>(0); }
		}

		[TriggerParam(1, "Radius")]
		private int radius
		{
			get { return GetParamValue<int>(1); }
		}

		public override TileModelCollection GetValue()
		{
			// Only the center tile's position is used; the tiles come from the current match's
			// grid. Center and radius are read on every call.
			return currentMatchService.currentMatch.map.grid.GetTilesInRadius(centerTile.position, radius);
		}
	}
}
