using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The visible enemy unit nearest to Unit; null when none is visible.
	/// </summary>
	[IntelNode("Closest Enemy Unit Model")]
	public class ClosestEnemyUnitModelSparkNode : SparkNode<UnitModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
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

		public override UnitModel GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			return SparkNodeUtil.GetClosestUnit(unit.currentTile, sensorData.GetData(SparkSensorDataKeys.EnemyUnits).enemyUnits, null);
		}
	}
}
