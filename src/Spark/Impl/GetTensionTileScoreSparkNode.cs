using System.Collections.Generic;
using RalveZa.Spark.Data;

namespace RalveZa.Spark.Impl {
	/// <summary>
	/// Score of Tile on the "Tension" scored map of the asset (0..1); 0 when the asset has no map of that name.
	/// </summary>
	[IntelNode("Get Tension Tile Score")]
	public class GetTensionTileScoreSparkNode : SparkNode<float> {
		public const string MAP_NAME = "Tension";

		public override List<SparkNodeInputSlotSetup> GenerateInputSlots() {
			return new List<SparkNodeInputSlotSetup> {
				new SparkNodeInputSlotSetup<TileModel>("Tile", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue() {
			return sensorData.GetData(SparkSensorDataKeys.InfluenceMap).GetScoredMap(MAP_NAME)[GetInputSlotValue<TileModel>("Tile")];
		}
	}
}
