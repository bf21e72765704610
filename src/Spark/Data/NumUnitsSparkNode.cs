using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// How many units Player has.
	/// </summary>
	[IntelNode("Num Units")]
	public class NumUnitsSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<PlayerStateModel>("Player", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// This counts through GetNumberOfAliveUnits. Player must be non-null.
			return GetInputSlotValue<PlayerStateModel>("Player").GetNumberOfAliveUnits();
		}
	}
}
