using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// How many units Units holds.
	/// </summary>
	[PropertyNode("Unit Count")]
	public class UnitCountSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<List<UnitModel>>("Units", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			List<UnitModel> units = GetInputSlotValue<List<UnitModel>>("Units");
			// A null list counts as 0 units.
			return units == null ? 0f : units.Count;
		}
	}
}
