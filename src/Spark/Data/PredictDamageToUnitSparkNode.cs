using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// Damage Unit would do to Target with the attack the combat rules pick for it (the killing one, else
	/// the strongest), effects and terrain included; 0 when no attack can hit.
	/// </summary>
	[IntelNode("Predict Damage To Unit")]
	public class PredictDamageToUnitSparkNode : SparkNode<float>
	{
		[Inject]
		public ICombatCalculations combatCalculations { get; set; }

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
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			UnitModel target = GetInputSlotValue<UnitModel>("Target");
			if (unit == null || target == null)
			{
				return 0f;
			}
			AttackComponentModel attack = combatCalculations.GetBestAttack(unit, target, true);
			return attack == null ? 0f : combatCalculations.CalculateAttackDamage(unit, target, attack, false);
		}
	}
}
