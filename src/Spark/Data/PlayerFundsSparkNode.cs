using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Funds Player has now.
	/// </summary>
	[IntelNode("Player Funds")]
	public class PlayerFundsSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<PlayerStateModel>("Player", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// Player must be non-null. Funds are returned as a float.
			return GetInputSlotValue<PlayerStateModel>("Player").funds;
		}
	}
}
