using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Grid distance from Tile to the nearest visible enemy unit; BIG_FLOAT when none is visible.
	/// </summary>
	[IntelNode("Closest Enemy Unit")]
	public class ClosestEnemyUnitSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<TileModel>("Tile", SlotMultiplicityType.SingleValue)
			};
		}

		/// <summary>
		/// Asks the sensors for the visible enemy units before the graph is scored.
		/// </summary>
		public override void AddSensorRequests(ISparkBlackboardDataCollectionRetriever sensorDataCollector)
		{
			sensorDataCollector.AddKey(SparkSensorDataKeys.EnemyUnits);
		}

		public override float GetValue()
		{
			TileModel tile = GetInputSlotValue<TileModel>("Tile");
			UnitModel closest = SparkNodeUtil.GetClosestUnit(tile, sensorData.GetData(SparkSensorDataKeys.EnemyUnits).enemyUnits, null);
			return closest == null ? BIG_FLOAT : tile.Distance(closest.currentTile);
		}
	}
}
