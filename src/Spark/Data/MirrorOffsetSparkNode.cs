using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Offset - Value: turns a rising score into a falling one (with Offset 1, 0.2 becomes 0.8).
	/// </summary>
	[FormulaNode("Mirror Offset")]
	public class MirrorOffsetSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Value", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("Offset", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			return GetInputSlotValue<float>("Offset") - GetInputSlotValue<float>("Value");
		}
	}
}
