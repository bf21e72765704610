/*
 * Slow effect that adds the VO's move_points to the unit's move points, clamped at zero. It stores
 * the amount actually taken, so RemoveEffect gives back exactly that. Each update, ApplyEffect
 * subtracts the stored amount again.
 */
using Newtonsoft.Json;
using System;

namespace RalveZa
{
	[ComponentEffect("slow")]
	public class SlowComponentEffectModel : ComponentEffectModel<SlowStatusEffectExtraData>
	{
		public int movePointsRemoval { get; private set; }

		public override void Init(ComponentEffectVO effectVo)
		{
			base.Init(effectVo);
			var rvo = (SlowComponentEffectVO)effectVo;
			movePointsRemoval = rvo.move_points;
		}

		protected override SlowStatusEffectExtraData InitEffect(UnitModel targetUnit)
		{
			SlowStatusEffectExtraData extraData = new SlowStatusEffectExtraData();
			// Negative stat values can't decrease stat below zero
			int moveBeforeSlow = targetUnit.movePoints;
			// Example: with 3 move points and move_points of -5, Max(-2, 0) gives 0 and the delta
			// is 3, which RemoveEffect adds back. With -1, the result is 2 and the delta is 1.
			targetUnit.movePoints = Math.Max(targetUnit.movePoints + movePointsRemoval, 0);
			extraData.deltaMovePoints = moveBeforeSlow - targetUnit.movePoints;
			return extraData;
		}

		public override void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
		{
			// Apply slow effect to newly spawned unit
			SlowStatusEffectExtraData extraData = statusEffect.GetExtraData<SlowStatusEffectExtraData>();
			// Uses the stored delta, not movePointsRemoval, so the amount matches what InitEffect
			// took.
			targetUnit.movePoints -= extraData.deltaMovePoints;
		}

		protected override void RemoveEffect(UnitModel targetUnit, SlowStatusEffectExtraData extraData)
		{
			targetUnit.movePoints += extraData.deltaMovePoints;
		}
	}

	public class SlowStatusEffectExtraData
	{
		public int deltaMovePoints;
	}
}
