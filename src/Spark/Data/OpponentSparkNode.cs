using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The player the AI plays against.
	/// </summary>
	[IntelNode("Opponent")]
	public class OpponentSparkNode : SparkNode<PlayerStateModel>
	{
		public override PlayerStateModel GetValue()
		{
			return sensorData.GetData(SparkSensorDataKeys.CurrentMatch).state.playerStates.GetOpponent(sensorData.GetData(SparkSensorDataKeys.ControllingPlayer));
		}
	}
}
