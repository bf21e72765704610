using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until the player taps the given tile; taps on other tiles are ignored.
	/// </summary>
	[TriggerAction("WaitForTileTapped", "Wait for tile tap", "Tile", "Waits until the given tile is tapped.", "Wait until ({0}) is tapped.")]
	public class WaitForTileTappedTriggerAction : TriggerAction
	{
		[Inject]
		public PlayerSelectedTileSignal playerSelectedTileSignal { get; set; }

		[TriggerParam(0, "Tile")]
		private TileModel tile
		{
			get { return GetParamValue<TileModel>(0); }
		}

		private TileModel expectedTile;
		private bool waitingForTap;

		public override IEnumerator Execute()
		{
			// The tile parameter is read once, so the tap is compared with the tile as it was when
			// the wait began.
			expectedTile = tile;
			waitingForTap = true;

			// The listener is added before the per-frame loop and removed after it.
			playerSelectedTileSignal.AddListener(OnTileTapped);
			while (waitingForTap)
			{
				yield return null;
			}
			playerSelectedTileSignal.RemoveListener(OnTileTapped);
		}

		private void OnTileTapped(TileModel tappedTile)
		{
			// Null taps are ignored, and a match depends on how TileModel implements Equals.
			if (tappedTile != null && tappedTile.Equals(expectedTile))
			{
				waitingForTap = false;
			}
		}
	}
}
