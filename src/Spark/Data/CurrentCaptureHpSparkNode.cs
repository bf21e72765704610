using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// HP left on the unit that stands for Building: what a capture still has to wear down.
	/// </summary>
	[IntelNode("Current Capture HP")]
	public class CurrentCaptureHpSparkNode : SparkNode<float>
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
			return building == null || building.associatedUnitBuilding == null ? 0f : building.associatedUnitBuilding.hp;
		}
	}
}
