using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// The unit standing on the tile, or null when it is empty.
	/// </summary>
	[TriggerValue("GetUnitAt", "Unit at tile", TriggerCateogy.Unit, "unit at ({0})")]
	public class GetUnitAtValue : TriggerValue<UnitModel>
	{
		[TriggerParam(0, "Tile")]
		private TileModel tile
		{
			get { return GetParamValue<TileModel>(0); }
		}

		public override UnitModel GetValue()
		{
			return tile.unit;
		}
	}
}
