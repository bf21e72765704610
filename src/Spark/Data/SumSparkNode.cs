using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Sum of every value wired into Values.
	/// </summary>
	[FormulaNode("Sum")]
	public class SumSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Values", SlotMultiplicityType.ListOfValues)
			};
		}

		public override float GetValue()
		{
			List<float> values = GetInputSlotValues<float>("Values");
			// Starting the sum at 0 makes an empty list give 0 without a special case.
			float sum = 0f;
			for (int i = 0; i < values.Count; i++)
			{
				sum += values[i];
			}
			return sum;
		}
	}
}
