/*
 * Resolves one unit's attack component against a list of target units and records everything the
 * visuals need. For each living target, AttackUnit applies damage and consumes the attacker's
 * charge and the target's block. On a survivor it applies enemy debuffs, including displacement
 * pushes. On a kill it applies self effects, advances frenzy and calls the destroy helper. A
 * surviving target that has not moved may counter-attack a non-AoE attack when the attacker is in
 * range, and the loop stops if the attacker dies. Afterwards the attacker is marked as moved, its
 * frenzy is updated and the finished-moves signal is dispatched.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class AttackUnitCommandResult : MoveOrActCommandResult {
		//=====================
		//VISUAL STUFF - THINGS USED TO DECIDE WHICH ANIMATION OR EFFECT SHOULD PLAY
		//=====================
		public TileModel targetTile;
		public bool isAoeAttack;
		public List<TileModel> affectedTiles;
		public PlayerStateModel attackerOwner;
		public AttackComponentModel attackComponentUsed;

		/// <summary>
		/// True only when at least one target ended at zero or less health, meaning a unit died; a
		/// null or empty list gives false.
		/// </summary>
		public override bool visualsDisableInput {
			get {

				if (this.affectedTargets != null && this.affectedTargets.Count > 0) {
					return affectedTargets.Any (at => at.targetUnitFinalHealth <= 0);
				}
					
				return false;
			}
		}

		public List<AffectedTarget> affectedTargets = new List<AffectedTarget>();
	}

	/// <summary>
	/// Snapshot of one attacker/target exchange. Initial health is read before any damage, and
	/// final health is read after the possible counter-attack, so the visual can show both blows.
	/// </summary>
	public class AffectedTarget : BaseAffectedTarget {
		public bool targetCounterAttacked;
		public AttackComponentModel counterAttackComponentUsed;

		public int targetUnitInitialHealth;
		public int targetUnitFinalHealth;

		public TerrainModel targetInitTerrain;

		/// <summary>
		/// Null unless the attacker's hit destroyed the target.
		/// </summary>
		public DestroyUnitPlayerHelperCommandResult targetDestroyed;

		public int attackerUnitInitialHealth;
		public int attackerUnitFinalHealth;

		/// <summary>
		/// Null unless the counter-attack destroyed the attacker.
		/// </summary>
		public DestroyUnitPlayerHelperCommandResult attackerDestroyed;

		/// <summary>
		/// Kept apart from the inherited targetEffectChanges, so each unit's added and removed
		/// effects stay with that unit through attack and counter-attack.
		/// </summary>
		public EffectChanges attackerEffectChanges = new EffectChanges();
	}

	public class AttackUnitPlayerCommand : MoveOrActUnitPlayerCommand<AttackUnitCommandResult>
	{
		[Inject]
		public IUnitModelFactory unitModelFactory { get; set; }
		[Inject]
		public ICombatCalculations combatCalculations { get; set; }
		[Inject]
		public ITerrainModelFactory terrainModelFactory { get; set; }
		[Inject]
		public IComponentEffectFactory componentEffectFactory { get; set; }
		[Inject]
		public IMovementCostDataProvider movementCostData { get; set; }
		[Inject]
		public ILootModelFactory lootModelFactory { get; set; }
		[Inject]
		public IDestroyUnitHelperService destroyUnitHelperService { get; set; }

		public List<int> targetUnitUids { get; protected set; }
		public int targetTileUid { get; private set; }
		public string attackComponentId { get; protected set; }

		/// <summary>
		/// The targets are used as given; the target tile only fills the result and, for AoE
		/// attacks, the centre of the area.
		/// </summary>
		public AttackUnitPlayerCommand Init(List<int> targets, int targetTile, string attackCompId)
		{
			targetUnitUids = targets;
			targetTileUid = targetTile;
			attackComponentId = attackCompId;
			return this;
		}

		protected override AttackUnitCommandResult Execute(MatchModel match, AttackUnitCommandResult result)
		{
			TileModel targetTile = match.map.grid.GetTileByUid(targetTileUid);
			AttackComponentModel attackComp = result.unit.GetAttackComponentById (attackComponentId);

			// Units are resolved by uid in list order, and this order decides which target is hit
			// first.
			List<UnitModel> targetUnits = targetUnitUids.ConvertAll<UnitModel> (uid => unitModelFactory.GetModel (uid));

			result.targetTile = targetTile;
			// affectedTiles is filled only for AoE attacks and stays null otherwise.
			if (attackComp.IsAoeAttack ()) {
				result.isAoeAttack = true;
				result.affectedTiles = (List<TileModel>)match.map.grid.GetTilesByOffset (targetTile.position, attackComp.aoe);
			}

			ResolveAttack (result, result.unit, attackComp, targetUnits, match);
			return result;
		}

		protected void ResolveAttack (
			AttackUnitCommandResult result,
			UnitModel attackingUnit, 
			AttackComponentModel attackComponent, 
			List<UnitModel> targetUnits, 
			MatchModel match
		){
			result.attackerOwner = attackingUnit.owner;
			result.attackComponentUsed = attackComponent;

			foreach (var targetUnit in targetUnits) {

				// Targets that are already dead are skipped, but the attacker-alive check still
				// runs.
				if(targetUnit.IsAlive()) {
					result.affectedTargets.Add (ResolveAttackForTarget (attackingUnit, targetUnit, result.attackComponentUsed, match));
				}

				// A counter-attack can kill the attacker, and then the remaining targets are left
				// untouched.
				if (!attackingUnit.IsAlive ())
				{
					break;
				}

			}

			// The attacker is marked as moved even if it died in the exchange.
			attackingUnit.movedThisTurn = true;
			// The frenzy update runs once per command, after all targets are resolved.
			UnitStatusEffectModel existingEffect = attackingUnit.statusEffects.Find(effect => effect.visualEffectType == "frenzy");
			if (existingEffect != null)
			{
				IComponentEffectModel effect = componentEffectFactory.GetEffect(existingEffect.effectId);
				FrenzyComponentEffectModel frenzyEffectModel = effect as FrenzyComponentEffectModel;
				frenzyEffectModel.UpdateFrenzyEffect(attackingUnit);
			}

			unitFinishedAllMovesSignal.Dispatch(result.unit, false);
		}
		protected AffectedTarget ResolveAttackForTarget (
			UnitModel attackingUnit, 
			UnitModel targetUnit, 
			AttackComponentModel acm, 
			MatchModel match
		){
			AffectedTarget affectedTarget = new AffectedTarget ();
			affectedTarget.targetUnit = targetUnit;
			affectedTarget.targetOwner = targetUnit.owner;

			// Both health values are captured before AttackUnit changes them.
			affectedTarget.attackerUnitInitialHealth = attackingUnit.hp;
			affectedTarget.targetUnitInitialHealth = targetUnit.hp;

			affectedTarget.targetTile = targetUnit.currentTile;
			affectedTarget.targetInitTerrain = targetUnit.currentTile.terrain;

			// The attacker's EffectChanges is passed first and the target's second; the
			// counter-attack below swaps them, so each collection stays tied to the same unit.
			affectedTarget.targetDestroyed = AttackUnit (attackingUnit, targetUnit, acm, match, false, affectedTarget.attackerEffectChanges, affectedTarget.targetEffectChanges);

			// A counter needs a surviving target that has not moved this turn, and it never
			// happens after an AoE attack.
			if (targetUnit.IsAlive() && !targetUnit.movedThisTurn && !acm.IsAoeAttack()) {
				AttackComponentModel counterAttackComp = combatCalculations.GetBestAttack(targetUnit, attackingUnit, false);

				// A component with a zero counterAttackMultiplier cannot counter even if it is the
				// best attack.
				if (counterAttackComp != null && counterAttackComp.counterAttackMultiplier > 0){
					//Check to see if the second attack can hit, so we dont have to review the suppressed attacks after
					if (counterAttackComp.IsTileInAttackDistance (targetUnit.currentTile, attackingUnit.currentTile)) {
						affectedTarget.attackerDestroyed = AttackUnit (targetUnit, attackingUnit, counterAttackComp, match, true, affectedTarget.targetEffectChanges, affectedTarget.attackerEffectChanges);
						affectedTarget.targetCounterAttacked = true;
						affectedTarget.counterAttackComponentUsed = counterAttackComp;
					}
				}
			}

			// Read after both exchanges, so this is the net result of attack and counter.
			affectedTarget.targetUnitFinalHealth = targetUnit.hp;
			affectedTarget.attackerUnitFinalHealth = attackingUnit.hp;
			return affectedTarget;
		}

		DestroyUnitPlayerHelperCommandResult AttackUnit (
			UnitModel attackingUnit,
			UnitModel targetUnit, 
			AttackComponentModel acm, 
			MatchModel match, 
			bool isCounterAttack,
			EffectChanges attackerEffectChanges,
			EffectChanges targetEffectChanges
		){
			// Damage is computed before charge and block are removed below, so the calculation
			// still sees both effects on the units.
			int damage = combatCalculations.CalculateAttackDamage (attackingUnit, targetUnit, acm, isCounterAttack);

			//Charge effect needs to be removed when current attack remove this effect
			UnitStatusEffectModel existingAttackerEffect = attackingUnit.statusEffects.Find (effect => effect.visualEffectType == "charge");
			// Charge is consumed by any hit the unit makes, counter-attacks included.
			if (existingAttackerEffect != null) {
				IComponentEffectModel effect = componentEffectFactory.GetEffect (existingAttackerEffect.effectId);

				attackingUnit.statusEffects.Remove (existingAttackerEffect);
				attackerEffectChanges.removedEffects.Add (new EffectTuple (effect, existingAttackerEffect));
			}
			//Block effect needs to be removed when current attack remove this effect
			UnitStatusEffectModel existingTargetEffect = targetUnit.statusEffects.Find (effect => effect.visualEffectType == "block");
			if (existingTargetEffect != null) {
				IComponentEffectModel effect = componentEffectFactory.GetEffect (existingTargetEffect.effectId);

				targetUnit.statusEffects.Remove (existingTargetEffect);
				targetEffectChanges.removedEffects.Add (new EffectTuple (effect, existingTargetEffect));
			}

			// The full computed damage is credited to the attacker's owner, even when it exceeds
			// the target's remaining hp.
			attackingUnit.owner.stats.AddDamage(damage);
			targetUnit.ApplyDamage(damage);
			// Debuffs land only on a surviving target, and a surviving target also ends the
			// attacker's frenzy.
			if (targetUnit.IsAlive ()) {

				EffectChanges appliedChanges = ApplyStatusEffectsIfApplicable (targetUnit, acm, attackingUnit, match.map.grid);
				targetEffectChanges.Add (appliedChanges);

				//When attack has applied the frenzy effect to be removed after attack source
				UnitStatusEffectModel existingStatusEffect = attackingUnit.statusEffects.Find (effect => effect.visualEffectType == "frenzy");
				if (existingStatusEffect != null) {
					IComponentEffectModel effect = componentEffectFactory.GetEffect (existingStatusEffect.effectId);

					attackingUnit.statusEffects.Remove (existingStatusEffect);
					attackerEffectChanges.removedEffects.Add (new EffectTuple (effect, existingStatusEffect));
				}
			}
			// On a kill, ApplyEffect advances the frenzy status first. If IsInFrenzy then reports
			// false, the status is removed, and any frenzy added in this same exchange is dropped
			// from newEffects, so the visual does not add and remove it at once.
			if (!targetUnit.IsAlive ()) {
				EffectChanges appliedChanges = ApplySelfStatusEffectsIfApplicable (targetUnit, acm, attackingUnit, match.map.grid, isCounterAttack);
				attackerEffectChanges.Add (appliedChanges);

				//Primero se chekea si la unidad tiene el efecto frenesi, si lo tiene entonces se checkea si se alcanzo el requerimiento de ataques para remover el efecto

				UnitStatusEffectModel existingStatusEffect = attackingUnit.statusEffects.Find (effect => effect.visualEffectType == "frenzy");
				if (existingStatusEffect != null) {
					IComponentEffectModel effect = componentEffectFactory.GetEffect (existingStatusEffect.effectId);

					effect.ApplyEffect (attackingUnit, existingStatusEffect, true);
					FrenzyComponentEffectModel frenzyEffectModel = effect as FrenzyComponentEffectModel;
					if (!frenzyEffectModel.IsInFrenzy (existingStatusEffect)) {
						attackingUnit.statusEffects.Remove (existingStatusEffect);
						attackerEffectChanges.removedEffects.Add (new EffectTuple (effect, existingStatusEffect));
						// Remove effect from added effects as well
						EffectTuple removeNewAdded = attackerEffectChanges.newEffects.Find (effectTuple => effectTuple.effect.visualId == "frenzy");
						attackerEffectChanges.newEffects.Remove (removeNewAdded);
					}
				}
				// The destroy result becomes targetDestroyed or attackerDestroyed; a survivor
				// gives null.
				return destroyUnitHelperService.Execute (attackingUnit.owner, targetUnit);
			}
			return null;
		}

		/// <summary>
		/// Applies the component's Self-targeted effects to the attacker (sourceUnit) after it
		/// kills targetUnit; a killed building grants nothing. A counter-attack adds no frenzy. An
		/// attacker that already has frenzy gets DecCounter on that status instead of a second
		/// status.
		/// </summary>
		EffectChanges ApplySelfStatusEffectsIfApplicable(UnitModel targetUnit, AttackComponentModel acm, UnitModel sourceUnit, GridModel grid, bool isCounterAttack){
			EffectChanges newEffects = new EffectChanges ();

			if (acm.effectTargetData == null) {
				return newEffects;
			}

			if (targetUnit.isBuilding) {
				return newEffects;
			}

			// Looked up once, before the loop, so every frenzy entry below sees the same status.
			UnitStatusEffectModel existingStatusEffect = sourceUnit.statusEffects.Find (effect => effect.visualEffectType == "frenzy");

			foreach (AttackEffectTargetData aed in acm.effectTargetData) {
				if (aed.targetType.value == EffectTargetTypeValue.Self) {
					IComponentEffectModel effect = aed.effect;

					if (effect.visualId == "frenzy") {
						if (isCounterAttack) {
							//No deberia de sumar contadores cuando es un contraataque
							continue;
						}

						//Sumo un ataque realizado en el caso del frenesi
						if (existingStatusEffect != null) {
							FrenzyComponentEffectModel frenzyEffectModel = effect as FrenzyComponentEffectModel;
							frenzyEffectModel.DecCounter (existingStatusEffect);
							continue;
						}
					}

					// The killed unit's uid is passed as the new status's source.
					UnitStatusEffectModel status = effect.AddNewEffect (sourceUnit, targetUnit.uid);
					newEffects.newEffects.Add (new EffectTuple (effect, status));
				}
			}
			return newEffects;
		}

		// Does not update the model. This should be called after attack to apply the debuffs
		EffectChanges ApplyStatusEffectsIfApplicable(UnitModel targetUnit, AttackComponentModel acm, UnitModel sourceUnit, GridModel grid){
			EffectChanges newEffects = new EffectChanges ();

			if (acm.effectTargetData == null) {
				return newEffects;
			}

			if (targetUnit.isBuilding) {
				return newEffects;
			}

			// Entries of any other target type are ignored here.
			foreach (AttackEffectTargetData aed in acm.effectTargetData) {
				//Only apply effects on enemies
				if (aed.targetType.value == EffectTargetTypeValue.Enemy ) {
					IComponentEffectModel effect = aed.effect;

					// Statuses are added directly to the target unit.
					UnitStatusEffectModel status = effect.AddNewEffect (targetUnit, sourceUnit.uid);

					newEffects.newEffects.Add (new EffectTuple (effect, status));

					DisplacementComponentEffectModel dcm = effect as DisplacementComponentEffectModel;
					if (dcm != null) {
						Vector2 targetPos = (Vector2)targetUnit.currentTile.position;
						Vector2 srcPos = (Vector2)sourceUnit.currentTile.position;

						// The push follows the source-to-target direction. A target at (3,2) hit
						// from (1,2) gets direction (1,0), and distance 2 checks (4,2) then (5,2).
						Vector2 directionVector = (targetPos - srcPos).normalized;

						TileModel lastTile = targetUnit.currentTile;

						for (int i = 1; i <= dcm.distance; i++ ){
							Vector2 distanceVector = directionVector * i;

							// Offsets are measured from the unmoved current tile, since the unit
							// is only moved after the loop.
							Point2 checkPos = targetUnit.currentTile.position + new Point2(distanceVector);

							TileModel checkTile = grid.GetTileAt (checkPos);
							if(checkTile == null){
								break;
							}

							UnitGroupMovementCostVO cost = movementCostData.GetCost (checkTile.terrain.id, targetUnit.movementType);
							bool isOccupied = checkTile.unit != null;
							// The push stops before impassable terrain (cost -1), an
							// occupied tile, or the grid edge; the unit ends on the last free
							// tile, or stays put.
							if(cost.movementCost == -1 || isOccupied){
								break;
							}

							lastTile = checkTile;
						}


						DisplacementData data = new DisplacementData ();
						// The source tile uid is taken before the move, while currentTile still
						// points at it.
						data.srcTileUid = targetUnit.currentTile.uid;

						// The old tile is cleared before the new one is set. If no step was free,
						// lastTile is the current tile and the unit ends where it was.
						targetUnit.currentTile.unit = null;
						targetUnit.currentTile = lastTile;
						targetUnit.currentTile.unit = targetUnit;

						data.dstTileUid = targetUnit.currentTile.uid;

						// The status keeps the source and destination tile uids, so the push can
						// be shown.
						status.UpdateExtraData(data);
					}

				}
			}
			return newEffects;
		}
	}
}
