/*
 * Stun effect that sets the unit's move points to zero and marks it as having moved, both on
 * adding and again on every update. It saves the original move points so removal can restore them.
 */
namespace RalveZa
{
	[ComponentEffect("stun")]
	public class StunComponentEffectModel : ComponentEffectModel<StunStatusEffectExtraData>
	{
		protected override StunStatusEffectExtraData InitEffect(UnitModel targetUnit)
		{
			StunStatusEffectExtraData extraData = new StunStatusEffectExtraData();
			extraData.targetInitialMovePoints = targetUnit.movePoints;
			targetUnit.movePoints = 0;
			// Stop target if it has attacked
			targetUnit.movedThisTurn = true;
			return extraData;
		}

		public override void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
		{
			// Spawned units have zero move points
			targetUnit.movePoints = 0;
			// Stop target if it has attacked
			targetUnit.movedThisTurn = true;
		}

		protected override void RemoveEffect(UnitModel targetUnit, StunStatusEffectExtraData extraData)
		{
			// Restores the value saved by InitEffect, replacing whatever movePoints holds at
			// removal. movedThisTurn is not reset here.
			targetUnit.movePoints = extraData.targetInitialMovePoints;
		}
	}

	public class StunStatusEffectExtraData
	{
		public int targetInitialMovePoints;
	}
}
