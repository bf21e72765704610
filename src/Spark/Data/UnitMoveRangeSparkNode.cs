using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Move points of Unit.
	/// </summary>
	[IntelNode("Unit Move Range")]
	public class UnitMoveRangeSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// Unit must be non-null. Move points are returned as a float.
			return GetInputSlotValue<UnitModel>("Unit").movePoints;
		}
	}
}
