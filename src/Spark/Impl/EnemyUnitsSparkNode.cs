using System.Collections.Generic;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
	/// <summary>
	/// The enemy units the AI can see.
	/// </summary>
	[IntelNode("Enemy Units")]
	public class EnemyUnitsSparkNode : SparkNode<List<UnitModel>> {
		/// <summary>
		/// Asks the sensors for the visible enemy units before the graph is scored.
		/// </summary>
		public override void AddSensorRequests(ISparkBlackboardDataCollectionRetriever sensorDataCollector) {
			sensorDataCollector.AddKey(SparkSensorDataKeys.EnemyUnits);
		}

		public override List<UnitModel> GetValue() {
			return sensorData.GetData(SparkSensorDataKeys.EnemyUnits).enemyUnits;
		}
	}
}
