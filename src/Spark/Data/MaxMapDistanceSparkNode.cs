using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The longest grid distance on the map, corner to corner; divides distances down to 0..1.
	/// </summary>
	[IntelNode("Max Map Distance")]
	public class MaxMapDistanceSparkNode : SparkNode<float>
	{
		public override float GetValue()
		{
			MapModel map = sensorData.GetData(SparkSensorDataKeys.CurrentMatch).map;
			return map.grid.GetTileAt(0, 0).Distance(map.grid.GetTileAt(map.width - 1, map.height - 1));
		}
	}
}
