using System.Collections.Generic;
using UnityEngine;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Rising curve over 0..Max: with t = Value / Max clamped to 0..1 it gives t², so 0 at 0, 0.25 at half of
	/// Max and 1 from Max on. A Max of 0 or less gives 0.
	/// </summary>
	[FormulaNode("Inc Clamped Simple Parabola")]
	public class IncClampedSimpleParabolaSparkNode : SparkNode<float>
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
			return t * t;
		}
	}
}
