using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Unit type (data id) of Unit.
	/// </summary>
	[PropertyNode("Unit Model To Unit Type")]
	public class UnitModelToUnitTypeSparkNode : SparkNode<string>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
			};
		}

		public override string GetValue()
		{
			// This gives id, not unitClass. Unit must be non-null.
			return GetInputSlotValue<UnitModel>("Unit").id;
		}
	}
}
