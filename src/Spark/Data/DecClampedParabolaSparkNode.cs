using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Falling curve over 0..Max: with t = Value / Max clamped to 0..1 it gives 1 - t², so 1 at 0, 0.75 at half
	/// of Max and 0 from Max on. A Max of 0 or less gives 0.
	/// </summary>
	[FormulaNode("Dec Clamped Parabola")]
	public class DecClampedParabolaSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<float>("Value", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<float>("Max", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			float max = GetInputSlotValue<float>("Max");
			if (max <= 0f)
			{
				return 0f;
			}
			float t = Mathf.Clamp01(GetInputSlotValue<float>("Value") / max);
			return 1f - t * t;
		}
	}
}
