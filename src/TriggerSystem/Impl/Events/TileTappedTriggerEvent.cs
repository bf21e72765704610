using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the tile parameter is tapped (TileSelectedSignal, the tap itself, whether or not
	/// selection is enabled; MoveCursorAndTapAction dispatches it too).
	/// </summary>
	[TriggerEvent("TileTapped", "Tile tapped", TriggerCateogy.Tile, "Fires when a tile is tapped.",
		"When ({0}) is tapped.", typeof(TileSelectedSignal))]
	public class TileTappedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Tile")]
		TileModel tile { get { return GetParamValue<TileModel>(0); } }

		protected override bool OnSignal(object[] signalValues)
		{
			TileModel tappedTile = (TileModel)signalValues[0];
			return tappedTile != null && tile != null && tappedTile.uid == tile.uid;
		}
	}
}
