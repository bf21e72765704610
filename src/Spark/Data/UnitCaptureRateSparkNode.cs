using System.Collections.Generic;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// HP Unit takes off a building per turn: buildings are captured by wearing down the unit that stands
	/// for them, so this is the best base damage of Unit against the unit of Building.
	/// </summary>
	[IntelNode("Unit Capture Rate")]
	public class UnitCaptureRateSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<BuildingModel>("Building", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			BuildingModel building = GetInputSlotValue<BuildingModel>("Building");
			if (building == null)
			{
				return 0f;
			}
			return SparkHacks.GetHighestDamageAgainstUnit(unit, building.associatedUnitBuilding);
		}
	}
}
