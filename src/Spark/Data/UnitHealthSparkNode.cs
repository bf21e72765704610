using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// HP Unit has left.
	/// </summary>
	[IntelNode("Unit Health")]
	public class UnitHealthSparkNode : SparkNode<float>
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
			// Unit must be non-null. This is the current hp, not hpMax.
			return GetInputSlotValue<UnitModel>("Unit").hp;
		}
	}
}
