using System.Collections.Generic;
using RalveZa.Spark.Impl;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Sum of the best base damage to Unit of every visible enemy whose current range reaches Tile: the fire
	/// Unit takes if it ends its move there. Reads the ranges worked out this turn.
	/// </summary>
	[IntelNode("Tile Threat Score")]
	public class TileThreatScoreSparkNode : SparkNode<float>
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
				if (Threatens(enemy, tile))
				{
					threat += SparkHacks.GetHighestDamageAgainstUnit(enemy, unit);
				}
			}
			return threat;
		}

		/// <summary>
		/// Whether the enemy's range worked out this turn reaches the tile.
		/// </summary>
		protected virtual bool Threatens(UnitModel enemy, TileModel tile)
		{
			return enemy.activeRange != null && enemy.activeRange.IsLocationInAttackRange(tile);
		}
	}
}
