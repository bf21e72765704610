using System.Collections;
using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until the player taps the tile the given unit stands on at the moment of
	/// the tap, so the unit may move while the action waits.
	/// </summary>
	[TriggerAction("WaitForUnitTapped", "Wait for unit tap", "Unit", "Waits until the given unit is tapped.", "Wait until ({0}) is tapped.")]
	public class WaitForUnitTappedTriggerAction : TriggerAction
	{
		[Inject]
		public PlayerSelectedTileSignal playerSelectedTileSignal { get; set; }

		[TriggerParam(0, "Unit")]
		private UnitModel unit
		{
			get { return GetParamValue<UnitModel>(0); }
		}

		private UnitModel expectedUnit;
		private bool waitingForTap;

		public override IEnumerator Execute()
		{
			expectedUnit = unit;
			waitingForTap = true;

			playerSelectedTileSignal.AddListener(OnTileTapped);
			while (waitingForTap)
			{
				yield return null;
			}
			playerSelectedTileSignal.RemoveListener(OnTileTapped);
		}

		private void OnTileTapped(TileModel tappedTile)
		{
			if (tappedTile != null && expectedUnit != null && tappedTile.unit == expectedUnit)
			{
				waitingForTap = false;
			}
		}
	}
}
