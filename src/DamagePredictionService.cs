using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Predicts attack damage with the same combat calculation the attack command uses, on
	/// copies (DummyUnitModel) of the two units placed where they will be when the hit
	/// lands. Moving a unit changes the auras around it the way the move command does: the auras
	/// other units cast on it are taken off at the tile it leaves and put on at the tile it
	/// reaches, and its own auras stop or start reaching the other unit. The real units are never
	/// changed.
	/// </summary>
	public class DamagePredictionService : IDamagePredictionService
	{
		[Inject]
		public ICombatCalculations combatCalculations { get; set; }

		[Inject]
		public IAuraService auraService { get; set; }

		public int GetPredictedDamage(UnitModel attacker, UnitModel defender,
		                              AttackComponentModel attackComponent,
		                              TileModel attackFromTile, TileModel originalAttackerTile, int damageToAttacker,
		                              TileModel defendFromTile, TileModel originalDefenderTile, bool isCounterAttack)
		{
			if (attacker == null || defender == null || attackComponent == null)
			{
				return 0;
			}

			// A unit destroyed by the hit it would answer never gets to counter.
			if (isCounterAttack && attacker.hp - damageToAttacker <= 0)
			{
				return 0;
			}

			AttackComponentModel projectedAttack = CopyAttack(attackComponent);
			DummyUnitModel projectedAttacker = CreateProjection(attacker, attackFromTile, projectedAttack);
			DummyUnitModel projectedDefender = CreateProjection(defender, defendFromTile, null);

			ProjectReceivedAuras(attacker, projectedAttacker, originalAttackerTile, attackFromTile);
			ProjectReceivedAuras(defender, projectedDefender, originalDefenderTile, defendFromTile);
			ProjectEmittedAuras(attacker, originalAttackerTile, attackFromTile, defender, defendFromTile, projectedDefender);
			ProjectEmittedAuras(defender, originalDefenderTile, defendFromTile, attacker, attackFromTile, projectedAttacker);

			return combatCalculations.CalculateAttackDamage(projectedAttacker, projectedDefender, projectedAttack, isCounterAttack);
		}

		/// <summary>
		/// Every attack is tried from attackerTile against the defender where it stands; the unit
		/// starts from its current tile.
		/// </summary>
		public int GetMaxDamagePossible(UnitModel attacker, TileModel attackerTile, List<AttackComponentModel> possibleAttacks, UnitModel defender, TileModel defenderTile)
		{
			int maxDamage = 0;
			if (possibleAttacks == null)
			{
				return maxDamage;
			}

			foreach (AttackComponentModel attack in possibleAttacks)
			{
				int damage = GetPredictedDamage(attacker, defender, attack,
				                                 attackerTile, attacker.currentTile, 0,
				                                 defenderTile, defender.currentTile, false);
				if (damage > maxDamage)
				{
					maxDamage = damage;
				}
			}
			return maxDamage;
		}

		/// <summary>
		/// Copies what the combat calculation reads (defence type, armor, maximum hp, owner, status
		/// effects) onto a dummy standing on the given tile. The status list is a copy, so effects
		/// added to or removed from the dummy leave the real unit alone.
		/// </summary>
		private DummyUnitModel CreateProjection(UnitModel unit, TileModel tile, AttackComponentModel attack)
		{
			DummyUnitModel dummy = new DummyUnitModel();
			dummy.uid = unit.uid;
			dummy.id = unit.id;
			dummy.owner = unit.owner;
			dummy.currentTile = tile != null ? tile : unit.currentTile;
			dummy.isBuilding = unit.isBuilding;
			dummy.armor = unit.armor;
			dummy.SetHpMax(unit.hpMax);
			dummy.SetDummyDefenseType(unit.GetDefenseType());
			dummy.SetDummyAttackComponent(attack);
			dummy.statusEffects.AddRange(unit.statusEffects);
			return dummy;
		}

		/// <summary>
		/// Attack damage buffs change the component's damage, so the dummy works on its own copy.
		/// </summary>
		private AttackComponentModel CopyAttack(AttackComponentModel attack)
		{
			AttackComponentModel copy = new AttackComponentModel();
			copy.id = attack.id;
			copy.type = attack.type;
			copy.name = attack.name;
			copy.damage = attack.damage;
			copy.attack_type = attack.attack_type;
			copy.range = attack.range;
			copy.aoe = attack.aoe;
			copy.counterAttackMultiplier = attack.counterAttackMultiplier;
			copy.canMoveAndAct = attack.canMoveAndAct;
			copy.attackQuantity = attack.attackQuantity;
			copy.effectTargetData = attack.effectTargetData;
			return copy;
		}

		/// <summary>
		/// Auras of other units reaching the old tile but not the new one come off; those reaching
		/// only the new tile go on. The unit's own auras stay, as they follow it.
		/// </summary>
		private void ProjectReceivedAuras(UnitModel unit, DummyUnitModel projection, TileModel fromTile, TileModel toTile)
		{
			if (fromTile == null || toTile == null || fromTile == toTile)
			{
				return;
			}

			List<EmittingUnitAuraTuple> oldAuras = auraService.GetAurasEffectingTile(fromTile, unit);
			List<EmittingUnitAuraTuple> newAuras = auraService.GetAurasEffectingTile(toTile, unit);

			foreach (EmittingUnitAuraTuple oldAura in oldAuras)
			{
				if (oldAura.emittingUnit != unit && !ContainsAura(newAuras, oldAura))
				{
					SetAuraOnProjection(oldAura, projection, false);
				}
			}

			foreach (EmittingUnitAuraTuple newAura in newAuras)
			{
				if (newAura.emittingUnit != unit && !ContainsAura(oldAuras, newAura))
				{
					SetAuraOnProjection(newAura, projection, true);
				}
			}
		}

		/// <summary>
		/// The mover's auras that affect the other unit come off it when the move takes them out
		/// of reach and go on when the move brings them into reach.
		/// </summary>
		private void ProjectEmittedAuras(UnitModel mover, TileModel fromTile, TileModel toTile,
		                                 UnitModel other, TileModel otherTile, DummyUnitModel otherProjection)
		{
			if (fromTile == null || toTile == null || fromTile == toTile || otherTile == null)
			{
				return;
			}

			foreach (EmittingUnitAuraTuple tuple in auraService.GetCurrentlyActiveAuras(other))
			{
				if (tuple.emittingUnit != mover)
				{
					continue;
				}

				bool reachedBefore = auraService.GetTilesAffectedByAura(fromTile.position, tuple.aura).ContainsTile(otherTile);
				bool reachedAfter = auraService.GetTilesAffectedByAura(toTile.position, tuple.aura).ContainsTile(otherTile);
				if (reachedBefore != reachedAfter)
				{
					SetAuraOnProjection(tuple, otherProjection, reachedAfter);
				}
			}
		}

		/// <summary>
		/// Same bookkeeping as the aura service: one status per effect and emitter.
		/// </summary>
		private void SetAuraOnProjection(EmittingUnitAuraTuple tuple, DummyUnitModel projection, bool applied)
		{
			if (tuple.aura.effectTargetData == null)
			{
				return;
			}

			foreach (AuraEffectTargetData targetData in tuple.aura.effectTargetData)
			{
				IComponentEffectModel effect = targetData.effect;
				UnitStatusEffectModel existing = projection.statusEffects.Find(se => se.effectId == effect.effectId && se.sourceUnitUID == tuple.emittingUnit.uid);
				if (applied && existing == null)
				{
					effect.AddNewEffect(projection, tuple.emittingUnit.uid);
				}
				else if (!applied && existing != null)
				{
					effect.RemoveEffect(projection, existing);
				}
			}
		}

		private static bool ContainsAura(List<EmittingUnitAuraTuple> auras, EmittingUnitAuraTuple aura)
		{
			return auras.Exists(a => a.emittingUnit == aura.emittingUnit && a.aura == aura.aura);
		}
	}
}
