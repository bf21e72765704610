/*
 * Damage-over-time effect. When added, it applies damage_initial once; on each later update that
 * falls on the target's own turn, it applies damage_burn. A negative amount goes to ApplyHeal
 * instead of ApplyDamage, passed with its sign unchanged. Nothing is stored per unit, and removal
 * undoes nothing.
 */
using Newtonsoft.Json;
using System;
using Random = UnityEngine.Random;

namespace RalveZa
{
	[ComponentEffect("dot")]
	public class DamageOverTimeComponentEffectModel : ComponentEffectModel<object>, IDamageComponentEffectModel
	{
        /// <summary>
        /// Amount applied on each of the target's own turns.
        /// </summary>
        public int damageBurn;

		public int additionalDamage { get; private set; }

        public override void Init(ComponentEffectVO effectVO)
        {
            base.Init(effectVO);
            var dotEffectVO = (DamageOverTimeComponentEffectVO)effectVO;
            additionalDamage = dotEffectVO.damage_initial;
            damageBurn = dotEffectVO.damage_burn;
            // Set after base.Init, because base.Init clears it.
            statusEffectChangesSerializedUnitData = true;
        }

		protected override object InitEffect(UnitModel targetUnit)
		{
            if (additionalDamage < 0)
            {
                targetUnit.ApplyHeal(additionalDamage);
            }
            else
            {
                targetUnit.ApplyDamage(additionalDamage);
            }
			// No per-unit data is kept, so the stored extra data is JSON null.
			return null;
		}

		public override void ApplyEffect(UnitModel targetUnit, UnitStatusEffectModel statusEffect, bool isTargetUnitsCurrentTurn)
		{
			if (isTargetUnitsCurrentTurn)
			{
                if (damageBurn < 0)
                {
                    targetUnit.ApplyHeal(damageBurn);
                }
                else
                {
                    targetUnit.ApplyDamage(damageBurn);
                }
			}
		}

		protected override void RemoveEffect(UnitModel targetUnit, object data)
		{
		}
	}
}
