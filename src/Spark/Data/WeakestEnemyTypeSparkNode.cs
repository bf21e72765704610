using System.Collections.Generic;
using RalveZa.Spark.Impl;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Unit class of the visible enemy Unit hurts most; null when it can hurt none.
	/// </summary>
	[IntelNode("Weakest Enemy Type")]
	public class WeakestEnemyTypeSparkNode : SparkNode<string>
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

		public override string GetValue()
		{
			return SparkHacks.GetWeakestOpponentByUnitId(GetInputSlotValue<UnitModel>("Unit"), sensorData.GetData(SparkSensorDataKeys.EnemyUnits).enemyUnits);
		}
	}
}
