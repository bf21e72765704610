using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the player selects a tile holding a unit while selection is enabled
	/// (PlayerSelectedTileSignal). An optional unit parameter limits it to that unit. The unit is kept
	/// in the data bank as TRIGGERING_UNIT.
	/// </summary>
	[TriggerEvent("UnitSelected", "Unit selected", TriggerCateogy.Unit, "Fires when the player selects a unit.",
		"When ({0}) is selected.", typeof(PlayerSelectedTileSignal))]
	public class UnitSelectedTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Unit (optional)")]
		UnitModel unit { get { return GetParamValue<UnitModel>(0); } }

		[TriggerDataBank("The selected unit.", "TRIGGERING_UNIT")]
		UnitModel triggeringUnit { set { SetRoundValue("TRIGGERING_UNIT", value); } }

		protected override bool OnSignal(object[] signalValues)
		{
			TileModel selectedTile = (TileModel)signalValues[0];
			if (selectedTile == null || selectedTile.unit == null)
			{
				return false;
			}
			if (HasParam(0) && unit != selectedTile.unit)
			{
				return false;
			}

			triggeringUnit = selectedTile.unit;
			return true;
		}
	}
}
