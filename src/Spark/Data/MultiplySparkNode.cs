using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Product of every value wired into Values; 0 when nothing is wired.
	/// </summary>
	[FormulaNode("Multiply")]
	public class MultiplySparkNode : SparkNode<float>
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
			// For example, 2, 3 and 4 give 24, and any zero in the list gives 0.
			List<float> values = GetInputSlotValues<float>("Values");
			// An empty list gives 0, not the empty product 1.
			if (values.Count == 0)
			{
				return 0f;
			}
			float product = 1f;
			for (int i = 0; i < values.Count; i++)
			{
				product *= values[i];
			}
			return product;
		}
	}
}
