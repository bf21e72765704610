using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Funds Player had when its state was loaded for the match.
	/// </summary>
	[IntelNode("Starting Funds")]
	public class StartingFundsSparkNode : SparkNode<float>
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
			return GetInputSlotValue<PlayerStateModel>("Player").vo.funds;
		}
	}
}
