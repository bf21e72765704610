using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// 1 while Value is below Threshold, else 0.
	/// </summary>
	[FormulaNode("Reverse Binary Step")]
	public class ReverseBinaryStepFunctionSparkNode : SparkNode<float>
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
			// This is the opposite of Binary Step for the same inputs, so a value equal to the
			// threshold gives 0.
			return GetInputSlotValue<float>("Value") < GetInputSlotValue<float>("Threshold") ? 1f : 0f;
		}
	}
}
