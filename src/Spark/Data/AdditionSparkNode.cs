using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// A + B.
	/// </summary>
	[FormulaNode("Addition")]
	public class AdditionSparkNode : SparkNode<float>
	{
		/// <summary>
		/// The slot names declared here must match the keys that GetValue reads.
		/// </summary>
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("A", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("B", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// For example, A 2 and B 3 give 5.
			return GetInputSlotValue<float>("A") + GetInputSlotValue<float>("B");
		}
	}
}
