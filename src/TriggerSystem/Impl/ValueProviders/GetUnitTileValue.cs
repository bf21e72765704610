using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The tile the unit stands on.
	/// </summary>
	[TriggerValue("GetUnitTile", "Unit tile", TriggerCateogy.Tile, "tile of ({0})")]
	public class GetUnitTileValue : TriggerValue<TileModel>
	{
		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		public override TileModel GetValue()
		{
			// Reads the same kind of field as GetBuildingTile, but this one is listed under the
			// Tile category.
			return unit.currentTile;
		}
	}
}
