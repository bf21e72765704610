using System.Collections.Generic;
using RalveZa.Spark.Impl;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The AI's own unit nearest to Unit, Unit itself left out; null when it stands alone.
	/// </summary>
	[IntelNode("Closest Friendly Unit Model")]
	public class ClosestFriendlyUnitModelSparkNode : SparkNode<UnitModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
			};
		}

		public override UnitModel GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			return SparkNodeUtil.GetClosestUnit(unit.currentTile, sensorData.GetData(SparkSensorDataKeys.ControllingPlayer).units, unit);
		}
	}
}
