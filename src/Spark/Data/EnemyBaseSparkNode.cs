using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The opponent's HQ, or its first building when it has no HQ; null when it has none.
	/// </summary>
	[IntelNode("Enemy Base")]
	public class EnemyBaseSparkNode : SparkNode<BuildingModel>
	{
		public override BuildingModel GetValue()
		{
			MatchModel match = sensorData.GetData(SparkSensorDataKeys.CurrentMatch);
			PlayerStateModel opponent = match.state.playerStates.GetOpponent(sensorData.GetData(SparkSensorDataKeys.ControllingPlayer));
			return SparkNodeUtil.GetBase(opponent);
		}
	}
}
