/*
 * Reports how far apart two tiles are on the grid, as a float for other nodes to use.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Grid distance between tiles A and B; BIG_FLOAT when either is missing.
	/// </summary>
	[LogicNode("Distance")]
	public class DistanceSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<TileModel>("A", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<TileModel>("B", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			TileModel a = GetInputSlotValue<TileModel>("A");
			TileModel b = GetInputSlotValue<TileModel>("B");
			// A missing tile counts as very far away rather than as 0, so nearness scores do not
			// favour it.
			if (a == null || b == null)
			{
				return BIG_FLOAT;
			}
			return a.Distance(b);
		}
	}
}
