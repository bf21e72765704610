using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The tile of the current match's grid that Unit stands on.
	/// </summary>
	[IntelNode("Unit Current Tile")]
	public class UnitCurrTileSparkNode : SparkNode<TileModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
			};
		}

		public override TileModel GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			// Unit must be non-null. A unit that is not on a tile gives null.
			if (unit.currentTile == null)
			{
				return null;
			}
			// The tile is looked up by position in the current match's grid instead of taking
			// currentTile directly.
			return sensorData.GetData(SparkSensorDataKeys.CurrentMatch).map.grid.GetTileAt(unit.currentTile.position);
		}
	}
}
