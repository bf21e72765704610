using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Mean of every value wired into Values; 0 when nothing is wired.
	/// </summary>
	[FormulaNode("Average")]
	public class AverageSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Values", SlotMultiplicityType.ListOfValues)
			};
		}

		/// <summary>
		/// For example, 2, 4 and 9 give 15 / 3 = 5.
		/// </summary>
		public override float GetValue()
		{
			List<float> values = GetInputSlotValues<float>("Values");
			// With no values, the division below would be 0 / 0, which is NaN.
			if (values.Count == 0)
			{
				return 0f;
			}
			float sum = 0f;
			for (int i = 0; i < values.Count; i++)
			{
				sum += values[i];
			}
			return sum / values.Count;
		}
	}
}
