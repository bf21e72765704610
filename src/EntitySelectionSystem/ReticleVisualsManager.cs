/*
 * Shows and clears combat previews for the selected unit. ShowDamagePreview predicts the damage to
 * one target and, when a counter applies, the damage coming back, then sends both to the preview
 * panel and the unit indicators. targetTile and attackingUnit record what ClearDamagePreview has
 * to undo. SetDamagePreviewOnUnit adds extra targets to additionalAttackTargets, which
 * ClearAdditionalTargets undoes, and SetAttackPreviewIcons marks opponent units and buildings,
 * which CleanUpPreviewIcons undoes. Init must run before any clearing method, since it creates
 * both lists.
 */
using System.Collections.Generic;
using System.Linq;

namespace RalveZa.EntitySelectionSystem
{
    public class ReticleVisualsManager : MoveOrActionManager
    {
        [Inject]
        public IUnitIndicatorsService unitIndicatorsService { get; set; }
        
        [Inject]
        public ICombatCalculations combatCalculations {get; set;}

        [Inject]
        public DamagePreviewPanelSignal damagePreviewPanelSignal { get; set; }
    
        [Inject]
        public IDamagePredictionService damagePredictionService { get; set; }
        
        [Inject]
        public IMatchPlayers matchPlayers { get; set; }
        
        /// <summary>
        /// Set by ShowDamagePreview and nulled by ClearDamagePreview; a non-null value means a
        /// preview is on screen.
        /// </summary>
        private TileModel targetTile;
        private UnitModel attackingUnit;

        private List<UnitModel> additionalAttackTargets;
        private List<UnitModel> attackPreviewIcons;

        public override void Init()
        {
            base.Init();
            
            // Both lists are created only here, so calling CleanUp or a clear method before Init
            // would meet null lists.
            additionalAttackTargets = new List<UnitModel>();
            attackPreviewIcons = new List<UnitModel>();
        }

        public override void CleanUp()
        {
            base.CleanUp();

            ClearDamagePreview(true);
            CleanUpPreviewIcons();
            ClearAdditionalTargets();
        }

        #region Damage Preview
        
        public void ShowDamagePreview(AttackComponentModel associatedAttackComponent, TileModel target)
        {
            // Removes the previous target's indicators but keeps the panel open; the panel is
            // redrawn below only when the new target qualifies.
            ClearDamagePreview(false);

            // Recorded even when the target gets no preview, so a later ClearDamagePreview still
            // runs its cleanup.
            targetTile = target;
            attackingUnit = blackboard.unitManager.currentUnit;
            UnitModel targetUnit = target.unit;
            // Only a unit not owned by the local player gets a preview.
            if (targetUnit != null && targetUnit.owner != matchPlayers.localPlayer)
            {

                TileModel currentTile = blackboard.unitPathAndLocationManager.currentLocation;
                TileModel originalTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile;
                
                // Uses the attacker's planned tile and original tile, no prior damage, and the
                // target standing still. The final false here and the true in the counter call
                // below tell the service which prediction it is making.
                int damageToDeal =
                    damagePredictionService.GetPredictedDamage(
                        attackingUnit,
                        targetUnit,
                        associatedAttackComponent,
                        currentTile,
                        originalTile,
                        0,
                        targetUnit.currentTile,
                        targetUnit.currentTile,
                        false
                    );

                // For example, hp 8 and damage 8 give 0, so the target is shown as destroyed.
                bool targetDestroyed = targetUnit.hp - damageToDeal <= 0;

                int damageFromCounter = 0;
                AttackComponentModel targetAttackComp = null;
                // A counter is predicted only for a single-target, non-knockback attack that
                // leaves the target alive.
                if (!associatedAttackComponent.IsAoeAttack()
                    && !associatedAttackComponent.id.Contains("knockback")//knockback will distort the values
                    && targetUnit.hp - damageToDeal > 0)
                {
                    // The defender's best attack counts only if its counter multiplier is positive
                    // and it reaches the attacker's currentTile.
                    targetAttackComp = combatCalculations.GetBestAttack(targetUnit, attackingUnit, false);
                    //hack to make sure the attackingUnit is in the target unit's counter damage range.
                    if (targetAttackComp != null && targetAttackComp.counterAttackMultiplier > 0f
                        && targetAttackComp.IsTileInAttackDistance(targetUnit.currentTile, attackingUnit.currentTile))
                    {

                        // The damage just predicted is passed in, and the attacker's planned and
                        // original tiles serve as the defender's target tiles.
                        damageFromCounter =
                            damagePredictionService.GetPredictedDamage(
                            targetUnit, attackingUnit, targetAttackComp,
                            targetUnit.currentTile, targetUnit.currentTile, damageToDeal,
                            currentTile, originalTile, true);
                        unitIndicatorsService.SetDamagePreviewOnUnit(attackingUnit, damageFromCounter);
                    }
                }
                // Sent even when no counter applies, with a null counter attack and zero counter
                // damage.
                var panelParams = new DamagePreviewPanelSignalParams(attackingUnit, targetUnit,
                    targetAttackComp, damageFromCounter, associatedAttackComponent, damageToDeal, true);
                damagePreviewPanelSignal.Dispatch(panelParams);
                unitIndicatorsService.SetDamagePreviewOnUnit(targetUnit, damageToDeal);
                unitIndicatorsService.ShowAttackPreviewIcons(targetUnit, targetDestroyed);
                unitIndicatorsService.SetAttackIndicatorOnUnit(targetUnit, true, damageToDeal);
            }
        }

        /// <summary>
        /// Each icon gets an effectiveness flag from the given attack, or, when none is given, from
        /// the attacker's best attack against that unit.
        /// </summary>
        public void SetAttackPreviewIcons(UnitModel attackerUnit, AttackComponentModel attackComponent = null)
        {
            PlayerStateModel opponent = matchPlayers.GetOpponent(attackerUnit.owner);
            // Only units that are on a tile are included; each building contributes its associated
            // unit. The list is replaced, so icons from an earlier call that were not yet cleaned
            // up stop being tracked.
            attackPreviewIcons = new List<UnitModel>(opponent.units.Where(u => u.currentTile != null));
            attackPreviewIcons.AddRange(opponent.buildings.Select(b => b.associatedUnitBuilding));
            foreach (UnitModel unit in attackPreviewIcons)
            {
                bool isEffectiveAttack = false;
                if (attackComponent == null)
                {
                    //get most damaging attack
                    AttackComponentModel bestAttack =  combatCalculations.GetBestAttack(attackerUnit, unit);
                    // With no usable attack, the icon is shown as not effective.
                    if(bestAttack != null )
                        isEffectiveAttack = combatCalculations.IsEffectiveAttack(attackerUnit, unit, bestAttack);
                }
                else
                {
                    isEffectiveAttack = combatCalculations.IsEffectiveAttack(attackerUnit, unit, attackComponent);
                }
                unitIndicatorsService.ShowAttackPreviewIcons(unit, false, isEffectiveAttack);
            }
        }

        public void CleanUpPreviewIcons()
        {
            foreach (UnitModel unit in attackPreviewIcons)
            {
                unitIndicatorsService.HideAttackPreviewIcons(unit);
            }
            attackPreviewIcons.Clear();
        }

        //does not clear the DamagePreview or the TargetUnit's icons
        public void SetDamagePreviewOnUnit(List<UnitModel> targetUnits, AttackComponentModel acm)
        {
            //just for indirect preview right now
            foreach (UnitModel targetUnit in targetUnits)
            {
                // The attacker and tiles are read for each target from the same blackboard values
                // that ShowDamagePreview uses.
                UnitModel attackingUnit = blackboard.unitManager.currentUnit;
                TileModel currentTile = blackboard.unitPathAndLocationManager.currentLocation;
                TileModel originalTile = blackboard.unitPathAndLocationManager.originalUnitLocationTile;
                
                int damageToDeal =
                    damagePredictionService.GetPredictedDamage(
                        attackingUnit,
                        targetUnit,
                        acm,
                        currentTile,
                        originalTile,
                        0,
                        targetUnit.currentTile,
                        targetUnit.currentTile,
                        false
                    );

                bool targetDestroyed = targetUnit.hp - damageToDeal <= 0;
                
                unitIndicatorsService.SetDamagePreviewOnUnit(targetUnit, damageToDeal);
                unitIndicatorsService.ShowAttackPreviewIcons(targetUnit, targetDestroyed);
                unitIndicatorsService.SetAttackIndicatorOnUnit(targetUnit, true, damageToDeal);
                
                // Recorded so that ClearAdditionalTargets can hide these indicators;
                // ClearDamagePreview does not touch them.
                additionalAttackTargets.Add(targetUnit);
            }
        }

        public void RemoveDamagePreviewOnUnit(UnitModel targetUnit)
        {
            if (targetUnit == null)
            {
                return;
            }
            unitIndicatorsService.HideDamagePreviewOnUnit(targetUnit);
            unitIndicatorsService.HideAttackPreviewIcons(targetUnit);
            unitIndicatorsService.RemoveAttackIndicatorOnUnit(targetUnit);
        }

        public void ClearAdditionalTargets()
        {
            foreach (UnitModel unit in additionalAttackTargets)
            {
                RemoveDamagePreviewOnUnit(unit);
            }

            additionalAttackTargets.Clear();
        }
        
        /// <summary>
        /// Does nothing unless ShowDamagePreview set targetTile; passing false keeps the panel, as
        /// ShowDamagePreview does before drawing a new one.
        /// </summary>
        public void ClearDamagePreview(bool dismissPanel=true)
        {
            if (targetTile != null)
            {
                if (dismissPanel)
                {
                    damagePreviewPanelSignal.Dispatch(new DamagePreviewPanelSignalParams(false));//inactive attack
                }
                // Also hides the attacker's counter-damage preview and icons.
                unitIndicatorsService.HideDamagePreviewOnUnit(attackingUnit);
                unitIndicatorsService.HideAttackPreviewIcons(attackingUnit);

                // The target is looked up on the tile at clearing time rather than stored.
                UnitModel targetUnit = targetTile.unit;
                if (targetUnit != null)
                {
                    RemoveDamagePreviewOnUnit(targetUnit);
                }

                targetTile = null;
                attackingUnit = null;
            }
        }

        #endregion
    }
}
