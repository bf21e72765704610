using System.Collections.Generic;

namespace RalveZa.Spark.Data
{
	/// <summary>
	/// 1 when Target would strike back at Unit attacking from AttackPosition, by the rule the attack command
	/// uses: Target lives, has not acted this turn, and its best direct counter reaches that tile.
	/// </summary>
	[IntelNode("Unit Can Counter")]
	public class UnitCanCounterSparkNode : SparkNode<float>
	{
		[Inject]
		public ICombatCalculations combatCalculations { get; set; }

		public override List<SparkNodeInputSlotSetup> GenerateInputSlots()
		{
			return new List<SparkNodeInputSlotSetup>
			{
				new SparkNodeInputSlotSetup<UnitModel>("Unit", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<UnitModel>("Target", SlotMultiplicityType.SingleValue),
				new SparkNodeInputSlotSetup<TileModel>("AttackPosition", SlotMultiplicityType.SingleValue)
			};
		}

		public override float GetValue()
		{
			UnitModel unit = GetInputSlotValue<UnitModel>("Unit");
			UnitModel target = GetInputSlotValue<UnitModel>("Target");
			TileModel attackPosition = GetInputSlotValue<TileModel>("AttackPosition");
			if (target == null || !target.IsAlive() || target.movedThisTurn)
			{
				return 0f;
			}
			AttackComponentModel counter = combatCalculations.GetBestAttack(target, unit, false);
			if (counter == null || counter.counterAttackMultiplier <= 0)
			{
				return 0f;
			}
			return counter.IsTileInAttackDistance(target.currentTile, attackPosition) ? 1f : 0f;
		}
	}
}
