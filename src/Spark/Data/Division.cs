using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// A / B; 0 when B is 0 so a graph never yields infinity.
	/// </summary>
	[FormulaNode("Division")]
	public class Division : SparkNode<float>
	{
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
			float divisor = GetInputSlotValue<float>("B");
			if (divisor == 0f)
			{
				return 0f;
			}
			return GetInputSlotValue<float>("A") / divisor;
		}
	}
}
