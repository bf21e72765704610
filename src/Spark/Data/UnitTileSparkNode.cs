using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The tile Unit stands on.
	/// </summary>
	[PropertyNode("Unit Tile")]
	public class UnitTileSparkNode : SparkNode<TileModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
			};
		}

		public override TileModel GetValue()
		{
			// The unit's own tile reference is returned, which may be null. Unit must be non-null.
			return GetInputSlotValue<UnitModel>("Unit").currentTile;
		}
	}
}
