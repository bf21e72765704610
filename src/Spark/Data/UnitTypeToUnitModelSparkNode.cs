using System.Collections.Generic;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// A template model of unit type UnitType from the unit data; null for an unknown or CEO type.
	/// </summary>
	[IntelNode("Unit Type To Unit Model")]
	public class UnitTypeToUnitModelSparkNode : SparkNode<UnitModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<string>("UnitType", SlotMultiplicityType.SingleValue)
			};
		}

		public override UnitModel GetValue()
		{
			return SparkHacks.GetUnitModel(GetInputSlotValue<string>("UnitType"));
		}
	}
}
