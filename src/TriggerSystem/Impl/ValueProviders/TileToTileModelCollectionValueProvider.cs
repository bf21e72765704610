using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.ValueProviders
{
	/// <summary>
	/// A tile collection holding just the one tile, for actions that take several tiles.
	/// </summary>
	[TriggerValue("TileToTileModelCollection", "Tile as tiles", TriggerCateogy.Tile, "({0}) as tiles")]
	public class TileToTileModelCollectionValueProvider : TriggerValue<TileModelCollection>
	{
		[TriggerParam(0, "Tile")]
		private TileModel tile
		{
			get { return GetParamValue<TileModel>(0); }
		}

		public override TileModelCollection GetValue()
		{
			return new TileModelCollection(tile);
		}
	}
}
