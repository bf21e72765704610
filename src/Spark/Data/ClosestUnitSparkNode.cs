using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The unit of Units nearest to Tile; null for an empty list.
	/// </summary>
	[IntelNode("Closest Unit")]
	public class ClosestUnitSparkNode : SparkNode<UnitModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<TileModel>("Tile", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<List<UnitModel>>("Units", SlotMultiplicityType.SingleValue)
			};
		}

		public override UnitModel GetValue()
		{
			return SparkNodeUtil.GetClosestUnit(GetInputSlotValue<TileModel>("Tile"), GetInputSlotValue<List<UnitModel>>("Units"), null);
		}
	}
}
