using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// How many units of class UnitClass Player has.
	/// </summary>
	[IntelNode("Num Units Of Class")]
	public class NumUnitsOfClassSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<PlayerStateModel>("Player", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<string>("UnitClass", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// Player must be non-null. The result is the size of the list that GetAllUnitsOfClass
			// returns for UnitClass.
			return GetInputSlotValue<PlayerStateModel>("Player").GetAllUnitsOfClass(GetInputSlotValue<string>("UnitClass")).Count;
		}
	}
}
