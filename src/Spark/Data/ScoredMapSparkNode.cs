using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Score of Tile (0..1) on the scored map named MapName that the strategy step built this action; 0 for an unknown name.
	/// </summary>
	[StrategyNode("Scored Map")]
	public class ScoredMapSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<TileModel>("Tile", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<string>("MapName", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			return sensorData.GetData(SparkSensorDataKeys.InfluenceMap).GetScoredMap(GetInputSlotValue<string>("MapName"))[GetInputSlotValue<TileModel>("Tile")];
		}
	}
}
