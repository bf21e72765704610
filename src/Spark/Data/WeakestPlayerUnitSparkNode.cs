using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// The unit of Player with the least HP left, by share of its full HP; null when it has none.
	/// </summary>
	[IntelNode("Weakest Player Unit")]
	public class WeakestPlayerUnitSparkNode : SparkNode<UnitModel>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<PlayerStateModel>("Player", SlotMultiplicityType.SingleValue)
			};
		}

		public override UnitModel GetValue()
		{
			UnitModel weakest = null;
			float weakestShare = float.MaxValue;
			foreach (UnitModel unit in GetInputSlotValue<PlayerStateModel>("Player").units)
			{
				float share = unit.hpMax > 0 ? (float) unit.hp / unit.hpMax : 0f;
				if (share < weakestShare)
				{
					weakestShare = share;
					weakest = unit;
				}
			}
			return weakest;
		}
	}
}
