/*
 * Cuts a value to zero once it goes above a limit and otherwise passes it on unchanged.
 */
using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Passes Value while it is at most Threshold; above it gives 0.
	/// </summary>
	[FormulaNode("Gate Max Thresh")]
	public class GateMaxThreshSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Value", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("Threshold", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			float value = GetInputSlotValue<float>("Value");
			// The limit itself passes: Value 5 with Threshold 5 gives 5, while 5.1 gives 0.
			return value > GetInputSlotValue<float>("Threshold") ? 0f : value;
		}
	}
}
