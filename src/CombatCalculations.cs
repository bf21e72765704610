/*
 * Computes attack damage between units from an injected damage table, then adjusts it for a charge
 * status on the attacker, a block status on the defender and counter-attacks, rounding up.
 * Effectiveness uses the table's relationship multiple, while kill checks and best-attack
 * selection reuse the damage calculation.
 */
using UnityEngine;

namespace RalveZa
{
	public class CombatCalculations : ICombatCalculations
	{		
		[Inject] public ICombatTableDataProvider combatRelationshipData { get; set; }		
		[Inject] public IComponentEffectFactory componentEffectFactory { get; set; }
		
		public int CalculateAttackDamage(UnitModel attacker, UnitModel defender, AttackComponentModel acm, bool isCounterAttack)
		{
			float baseDamage = GetDamageBase(acm.attack_type, defender.GetDefenseType(), acm.damage, defender.armor);
			float finalDamage = baseDamage;
						
			// Only the first charge status counts; its effect is fetched by id and cast, which
			// throws if the effect is not a ChargeComponentEffectModel.
			UnitStatusEffectModel chargeEffect = attacker.statusEffects.Find(effect => effect.visualEffectType == "charge");
			if (chargeEffect != null)
			{
				IComponentEffectModel chargeGeneric = componentEffectFactory.GetEffect (chargeEffect.effectId);
				ChargeComponentEffectModel chargeSpecific = (ChargeComponentEffectModel)chargeGeneric;
				finalDamage *= (float)chargeSpecific.damageMultiplier;
			}
			
			// Block sets the damage to zero whatever charge or counter-attack would add.
			UnitStatusEffectModel blockEffect = defender.statusEffects.Find(effect => effect.visualEffectType == "block");
			if (blockEffect != null)
			{
				finalDamage = 0;
			}
			
			if (isCounterAttack)
			{
				finalDamage *= acm.counterAttackMultiplier;
			}
			
			// Example: base 10, charge multiplier 1.5 and counter multiplier 0.5 give 7.5,
			// returned as 8.
			int damageRoundedUp = (int)Mathf.Ceil(finalDamage);
			return damageRoundedUp;
		}
	
		public bool IsEffectiveAttack (UnitModel attacker, UnitModel target, AttackComponentModel acm)
		{
			return combatRelationshipData.GetCombatRelationshipMultiple(acm.attack_type, target.GetDefenseType()) > 1f;
		}
		
		public bool IsKillShot(UnitModel attacker, UnitModel target, AttackComponentModel acm)
		{
			int damage = CalculateAttackDamage(attacker, target, acm, false);
			// True only when damage exceeds hp; damage equal to hp gives false.
			return (target.hp - damage < 0);
		}
		
		public AttackComponentModel GetBestAttack(UnitModel attackingUnit, UnitModel targetUnit, bool allowAoe = true)
		{
			// Starting at 0 means attacks dealing no damage are never picked, so the result is
			// null if none deal damage; ties keep the earlier attack.
			int highestDealableDmg = 0;
			AttackComponentModel bestAttack = null;

			var attacks = attackingUnit.GetAttackComponents();
			foreach (AttackComponentModel attack in attacks)
			{
				if (attack.IsAoeAttack() && !allowAoe)
				{
					continue;
				}

				int dealableDmg = CalculateAttackDamage(attackingUnit, targetUnit, attack, false);
				if (dealableDmg > highestDealableDmg)
				{
					bestAttack = attack;
					highestDealableDmg = dealableDmg;
				}
			}
			
			return bestAttack;
		}

		private float GetDamageBase (string attackingType, string targetType, int attackPower, int armor)
		{	
			float combatRelationship = combatRelationshipData.GetBaseCombatDamage (attackingType, targetType, attackPower, armor);			
			return combatRelationship;
		}
	}
}
