using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Full HP of the unit that stands for Building.
	/// </summary>
	[IntelNode("Max Capture HP")]
	public class MaxCaptureHpSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<BuildingModel>("Building", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			BuildingModel building = GetInputSlotValue<BuildingModel>("Building");
			// Gives 0 when there is no building or the building has no associated unit.
			return building == null || building.associatedUnitBuilding == null ? 0f : building.associatedUnitBuilding.hpMax;
		}
	}
}
