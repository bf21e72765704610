using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Value held between Min and Max.
	/// </summary>
	[FormulaNode("Clamp")]
	public class ClampSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Value", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("Min", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("Max", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// For example, Value 12 with Min 0 and Max 10 gives 10. Min should not be above Max.
			return Mathf.Clamp(GetInputSlotValue<float>("Value"), GetInputSlotValue<float>("Min"), GetInputSlotValue<float>("Max"));
		}
	}
}
