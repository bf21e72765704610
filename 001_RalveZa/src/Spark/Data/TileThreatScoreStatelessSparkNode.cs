using System.Collections.Generic;
using RalveZa.Spark.Impl;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// As Tile Threat Score, but without the ranges: an enemy threatens Tile when it lies within its move
	/// points plus its longest attack reach, walls and units ignored.
	/// </summary>
	[IntelNode("Tile Threat Score Stateless")]
	public class TileThreatScoreStatelessSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<TileModel>("Tile", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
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
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			float threat = 0f;
			foreach (UnitModel enemy in sensorData.GetData(SparkSensorDataKeys.EnemyUnits).enemyUnits)
			{
				if (enemy.currentTile != null && tile.Distance(enemy.currentTile) <= SparkNodeUtil.GetThreatRange(enemy))
				{
					threat += SparkHacks.GetHighestDamageAgainstUnit(enemy, unit);
				}
			}
			return threat;
		}
	}
}
