using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Deploy cost of Unit, what it is worth in funds.
	/// </summary>
	[IntelNode("Unit Value")]
	public class UnitValueSparkNode : SparkNode<float>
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
			return GetInputSlotValue<UnitModel>("Unit").deployCost;
		}
	}
}
