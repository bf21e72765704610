/*
 * Checks each TileSelectedSignal dispatch against the tile collection in parameter 0 and fires the
 * trigger only when the tapped tile belongs to it.
 */
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when any tile of the tile collection parameter is tapped (TileSelectedSignal).
	/// </summary>
	[TriggerEvent("TileRangeTapped", "Tile range tapped", TriggerCateogy.Tile, "Fires when one of a set of tiles is tapped.",
		"When a tile of ({0}) is tapped.", typeof(TileSelectedSignal))]
	public class TileRangeTappedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Tiles")]
		TileModelCollection tiles { get { return GetParamValue<TileModelCollection>(0); } }

		protected override bool OnSignal(object[] signalValues)
		{
			TileModel tappedTile = (TileModel)signalValues[0];
			// A null tapped tile or a null collection rejects the dispatch. The collection is read
			// again from the parameter on every tap, and ContainsTile decides membership.
			return tappedTile != null && tiles != null && tiles.ContainsTile(tappedTile);
		}
	}
}
