/*
 * Feeds a unit's point value into the graph as a float.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Point value of Unit, what destroying it scores.
	/// </summary>
	[IntelNode("Unit Score")]
	public class UnitScoreSparkNode : SparkNode<float>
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
			// The slot is read by the name declared above, so both strings must match.
			return GetInputSlotValue<UnitModel>("Unit").pointValue;
		}
	}
}
