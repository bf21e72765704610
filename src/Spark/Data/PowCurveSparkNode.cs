using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Value raised to Exponent.
	/// </summary>
	[FormulaNode("Pow Curve")]
	public class PowCurveSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Value", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("Exponent", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			// For example, Value 2 with Exponent 3 gives 8, and 4 with 0.5 gives 2. A negative
			// value with a fractional exponent gives NaN.
			return Mathf.Pow(GetInputSlotValue<float>("Value"), GetInputSlotValue<float>("Exponent"));
		}
	}
}
