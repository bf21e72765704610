using System.Collections.Generic;
using RalveZa.Spark.Impl;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Sum, over the visible enemy units, of the best base damage each can do to Unit: the low estimate of
	/// the fire the unit faces, before terrain, effects and counters.
	/// </summary>
	[IntelNode("Enemy Sum Attack Low")]
	public class EnemySumAttackLowSparkNode : SparkNode<float>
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

		public override float GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			float sum = 0f;
			foreach (UnitModel enemy in sensorData.GetData(SparkSensorDataKeys.EnemyUnits).enemyUnits)
			{
				sum += SparkHacks.GetHighestDamageAgainstUnit(enemy, unit);
			}
			return sum;
		}
	}
}
