using System.Collections.Generic;
using UnityEngine;
using RalveZa.Spark.Utils;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// HP Unit would take off Target with its best attack: the base damage, but never more than Target has left.
	/// </summary>
	[LogicNode("Damage To Unit")]
	public class DamageToUnitSparkNode : SparkNode<float>
	{
		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<UnitModel>("Target", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			UnitModel target = GetInputSlotValue<UnitModel>("Target");
			int damage = SparkHacks.GetHighestDamageAgainstUnit(GetInputSlotValue<UnitModel>("Unit"), target);
			return target == null ? 0f : Mathf.Min(damage, target.hp);
		}
	}
}
