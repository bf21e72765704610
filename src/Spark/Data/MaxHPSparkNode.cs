using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Full HP of Unit.
	/// </summary>
	[IntelNode("Max HP")]
	public class MaxHPSparkNode : SparkNode<float>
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
			// Unit must be wired, because it is dereferenced without a null check.
			return GetInputSlotValue<UnitModel>("Unit").hpMax;
		}
	}
}
