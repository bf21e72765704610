using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The tile Building stands on.
	/// </summary>
	[PropertyNode("Building Model To Tile")]
	public class BuildingModelToTileSparkNode : SparkNode<TileModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<BuildingModel>("Building", SlotMultiplicityType.SingleValue)
			};
		}

		public override TileModel GetValue()
		{
			BuildingModel building = GetInputSlotValue<BuildingModel>("Building");
			// A missing Building gives a null tile instead of throwing.
			return building == null ? null : building.currentTile;
		}
	}
}
