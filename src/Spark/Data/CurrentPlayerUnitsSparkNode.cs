using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The units of the player the AI plays for.
	/// </summary>
	[IntelNode("Current Player Units")]
	public class CurrentPlayerUnitsSparkNode : SparkNode<List<UnitModel>>
	{
		public override List<UnitModel> GetValue()
		{
			return sensorData.GetData(SparkSensorDataKeys.ControllingPlayer).units;
		}
	}
}
