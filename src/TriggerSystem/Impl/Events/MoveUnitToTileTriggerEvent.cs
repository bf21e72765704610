using RalveZa.TriggerSystem.Bridge;

namespace RalveZa.TriggerSystem.Impl.Events
{
	/// <summary>
	/// Fires when the player command service has executed a move-or-act command whose path ends on the
	/// tile parameter. An optional unit parameter limits it to that unit. The moved unit is kept in the
	/// data bank as TRIGGERING_UNIT.
	/// </summary>
	[TriggerEvent("MoveUnitToTile", "Move unit to tile", TriggerCateogy.Unit, "Fires when a unit has moved onto a tile.",
		"When ({0}) moves to ({1}).", typeof(ExecuteCommandEndSignal))]
	public class MoveUnitToTileTriggerEvent : TriggerEvent
	{
		[TriggerParam(0, Key = "Unit (optional)")]
		UnitModel unit { get { return GetParamValue<UnitModel>(0); } }

		[TriggerParam(1, Key = "Tile")]
		TileModel tile { get { return GetParamValue<TileModel>(1); } }

		[TriggerDataBank("The unit that moved.", "TRIGGERING_UNIT")]
		UnitModel triggeringUnit { set { SetRoundValue("TRIGGERING_UNIT", value); } }

		[Inject]
		public IUnitModelFactory unitModelFactory { get; set; }

		protected override bool OnSignal(object[] signalValues)
		{
			BaseMoveOrActUnitPlayerCommand moveCommand = signalValues[0] as BaseMoveOrActUnitPlayerCommand;
			if (moveCommand == null || moveCommand.pathUids == null || moveCommand.pathUids.Count == 0)
			{
				return false;
			}

			// The path ends on the tile the unit moved to.
			int destinationUid = moveCommand.pathUids[moveCommand.pathUids.Count - 1];
			if (tile == null || tile.uid != destinationUid)
			{
				return false;
			}

			if (HasParam(0) && unit.uid != moveCommand.selectedUnitUid)
			{
				return false;
			}

			triggeringUnit = unitModelFactory.GetModel(moveCommand.selectedUnitUid);
			return true;
		}
	}
}
