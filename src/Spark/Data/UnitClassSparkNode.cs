using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Unit class of Unit.
	/// </summary>
	[PropertyNode("Unit Class")]
	public class UnitClassSparkNode : SparkNode<string>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue)
			};
		}

		public override string GetValue()
		{
			// This gives the class, not the id that Unit Model To Unit Type returns. Unit must be
			// non-null.
			return GetInputSlotValue<UnitModel>("Unit").unitClass;
		}
	}
}
