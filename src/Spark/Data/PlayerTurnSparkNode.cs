using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// How many turns each player has had, this one included: the match day (1 on the first turns).
	/// </summary>
	[IntelNode("Player Turn")]
	public class PlayerTurnSparkNode : SparkNode<float>
	{
		public override float GetValue()
		{
			return sensorData.GetData(SparkSensorDataKeys.CurrentMatch).state.currentDay;
		}
	}
}
