using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// How far Unit can strike this turn: its move points plus its longest attack reach.
	/// </summary>
	[IntelNode("Unit Threat Range")]
	public class UnitThreatRangeSparkNode : SparkNode<float>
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
			return SparkNodeUtil.GetThreatRange(GetInputSlotValue<UnitModel>("Unit"));
		}
	}
}
