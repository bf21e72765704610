using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Damage of AttackComponent on Target from the combat table (attack type against defence type, less armour).
	/// </summary>
	[IntelNode("Base Damage To Target")]
	public class GetBaseDamageToTargetSparkNode : SparkNode<float>
	{
		[Inject]
		public ICombatTableDataProvider combatTable { get; set; }

		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<AttackComponentModel>("AttackComponent", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<UnitModel>("Target", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			AttackComponentModel attack = GetInputSlotValue<AttackComponentModel>("AttackComponent");
			UnitModel target = GetInputSlotValue<UnitModel>("Target");
			// A missing input gives 0 instead of throwing.
			if (attack == null || target == null)
			{
				return 0f;
			}
			// Arguments are passed in the order attack type, defence type, damage, armour.
			return combatTable.GetBaseCombatDamage(attack.attack_type, target.GetDefenseType(), attack.damage, target.armor);
		}
	}
}
