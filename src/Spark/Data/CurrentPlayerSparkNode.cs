using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The player the AI plays for.
	/// </summary>
	[IntelNode("Current Player")]
	public class CurrentPlayerSparkNode : SparkNode<PlayerStateModel>
	{
		public override PlayerStateModel GetValue()
		{
			return sensorData.GetData(SparkSensorDataKeys.ControllingPlayer);
		}
	}
}
