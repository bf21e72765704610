/*
 * Keeps aura status effects on units in step with where emitting units stand and whether they are
 * alive or active, and records each change for display. Each public method that updates real units
 * starts a fresh visualsDelta. It then works through ApplyUnitsAuras or UpdateAuraOnUnit down to
 * UpdateEffectOnUnit, which adds or removes one status effect and records it in that delta. Which
 * auras count comes from GetCurrentlyActiveAuras, filtered by grid radius and by
 * DoesAuraAffectUnit's owner and building rules. The Get*Bonus methods read the resulting status
 * effects back and sum values from the injected effect data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    public class AuraService : IAuraService
    {
        /// <summary>
        /// Collects the added and removed effects and the aura on/off units for the current
        /// operation. It is replaced at the start of each public update method and returned as its
        /// result, so later calls that start a new delta leave an earlier one untouched.
        /// </summary>
        private AuraVisualDelta visualsDelta;


        public AuraService()
        {
            visualsDelta = new AuraVisualDelta();
        }

        [Inject] public ICurrentMatchService currentMatchService { get; set; }
        /// <summary>
        /// Effect definitions keyed by effectId; the bonus methods look up each status effect here
        /// to read its type and values.
        /// </summary>
        [Inject] public IVersionedKeyedGameDataProvider<ComponentEffectVO> componentEffectData { get; set; }

        // Unfortunate public methods for auras

        public AuraVisualDelta UpdateOwnedUnitAuras(PlayerStateModel playerState)
        {
            // Reapplying at turn start adds nothing twice, because UpdateEffectOnUnit skips an
            // effect already present from the same emitter.
            visualsDelta = new AuraVisualDelta();
            DebugAura("Applying auras at start of turn time");
            for (int i = 0; i < playerState.units.Count; i++)
            {
                var unit = playerState.units[i];
                // Dead units in the list are logged as errors and skipped by ApplyUnitsAuras.
                ApplyUnitsAuras(unit, true);
            }

            return visualsDelta;
        }

        public AuraVisualDelta KillUnit(UnitModel unit)
        {
            visualsDelta = new AuraVisualDelta();
            DebugAura("going to check for auras needing removal");
            // This is the removal path: the dead-unit guard in ApplyUnitsAuras only blocks
            // applying, so a killed emitter's effects can still be stripped from living units in
            // range.
            ApplyUnitsAuras(unit, false);
            return visualsDelta;
        }

        public AuraVisualDelta SetAuraActive(UnitModel emittingUnit, bool isActive)
        {
            visualsDelta = new AuraVisualDelta();
            // Turning an aura off strips its effects from units in range; turning it on adds them,
            // unless the emitter is dead.
            ApplyUnitsAuras(emittingUnit, isActive);
            return visualsDelta;
        }

        public AuraVisualDelta UnitMoved(UnitModel movingUnit, TileModel oldLocation)
        {
            visualsDelta = new AuraVisualDelta();
            // Only the effects the moving unit receives are updated here; effects it emits onto
            // other units are left as they were.
            TileModel newLocation = movingUnit.currentTile;
            List<EmittingUnitAuraTuple> oldAuras = GetAurasEffectingTile(oldLocation, movingUnit);
            List<EmittingUnitAuraTuple> newAuras = GetAurasEffectingTile(newLocation, movingUnit);

            // All old auras are removed before new ones are added. An aura covering both tiles is
            // first dropped and then re-added, because no matching effect remains, so the delta
            // lists it under both removed and added effects.
            foreach (EmittingUnitAuraTuple oldAura in oldAuras)
            {
                UpdateAuraOnUnit(oldAura.emittingUnit, movingUnit, oldAura.aura, false);
            }

            foreach (EmittingUnitAuraTuple newAura in newAuras)
            {
                UpdateAuraOnUnit(newAura.emittingUnit, movingUnit, newAura.aura, true);
            }

            return visualsDelta;
        }

        /// <summary>
        /// With no target, every active aura of every unit of every player is returned. With a
        /// target, only auras whose target groups match it are returned. Range is not checked here.
        /// </summary>
        public List<EmittingUnitAuraTuple> GetCurrentlyActiveAuras(UnitModel targetUnit = null)
        {
            var auraList = new List<EmittingUnitAuraTuple>();
            var matchState = currentMatchService.currentMatch.state;

            foreach (PlayerStateModel playerState in matchState.playerStates)
            {
                foreach (var emittingUnit in playerState.units)
                {
                    foreach (var auraModel in emittingUnit.GetAuraComponents())
                    {
                        var aura = auraModel;
                        // ACTIVE auras count only while the emitter carries a status effect whose
                        // effectId equals the aura's visualId; auras with any other application
                        // always count.
                        if (aura.application == AuraApplication.ACTIVE &&
                            emittingUnit.statusEffects.Find(se => se.effectId == aura.visualId) == null)
                        {
                            continue;
                        }
                        if (targetUnit == null || DoesAuraAffectUnit(aura, emittingUnit, targetUnit))
                        {
                            auraList.Add(new EmittingUnitAuraTuple
                            {
                                emittingUnit = emittingUnit,
                                aura = aura
                            });
                        }
                    }
                }
            }

            return auraList;
        }

        /// <summary>
        /// Starts from all active auras and keeps those whose emitter stands within the aura's
        /// radius of targetTile and that pass DoesAuraAffectUnit for targetUnit. Because
        /// DoesAuraAffectUnit returns false for a null unit, calling with the default targetUnit
        /// always yields an empty list.
        /// </summary>
        public List<EmittingUnitAuraTuple> GetAurasEffectingTile(TileModel targetTile, UnitModel targetUnit = null)
        {
            List<EmittingUnitAuraTuple> auras = new List<EmittingUnitAuraTuple>();
            List<EmittingUnitAuraTuple> allAuras = GetCurrentlyActiveAuras();
            GridModel grid = currentMatchService.currentMatch.map.grid;

            foreach (EmittingUnitAuraTuple tuple in allAuras)
            {
                // An emitter off the grid has no position to measure a radius from.
                if (tuple.emittingUnit.currentTile == null)
                {
                    continue;
                }
                // One radius per aura, from GetAuraLongestRange, is used for every effect entry
                // the aura holds.
                int auraRadius = tuple.aura.GetAuraLongestRange();
                TileModelCollection tilesInRadius = grid.GetTilesInRadius(tuple.emittingUnit.currentTile.position, auraRadius);
                if (tilesInRadius.ContainsTile(targetTile))
                {
                    bool affectsUnit = DoesAuraAffectUnit(tuple.aura, tuple.emittingUnit, targetUnit);
                    if (affectsUnit)
                    {
                        auras.Add(tuple);
                    }
                }
            }

            return auras;
        }

        /// <summary>
        /// Only the radius is applied here, with no ownership or building filter, so units on these
        /// tiles may still be unaffected.
        /// </summary>
        public TileModelCollection GetTilesAffectedByAura(Point2 position, AuraComponentModel auraModel)
        {
            GridModel gridModel = currentMatchService.currentMatch.map.grid;
            int auraRange = auraModel.GetAuraLongestRange();
            return gridModel.GetTilesInRadius(position, auraRange);
        }

        // For UI Stuff
        public void UpdateDummyAuraEffects(TileModel originalTile, TileModel projectedTile, UnitModel originalUnit, DummyUnitModel dummyModel)
        {
            // Previews a move on the dummy: auras reaching the original tile are removed from it,
            // then auras reaching the projected tile are added, judged against the real unit. No
            // new visualsDelta is started, so these changes are appended to the delta from the
            // most recent other call.
            List<EmittingUnitAuraTuple> auras = GetAurasEffectingTile(originalTile, originalUnit);
            UpdateAurasOnDummyUnit(auras, dummyModel, false);
            List<EmittingUnitAuraTuple> newauras = GetAurasEffectingTile(projectedTile, originalUnit);
            UpdateAurasOnDummyUnit(newauras, dummyModel, true);
        }

        public AuraVisualDelta UpdateNewlyCreatedUnit(UnitModel unit)
        {
            visualsDelta = new AuraVisualDelta();
            // Get all the auras that are affecting the new spawned unit's tile
            List<EmittingUnitAuraTuple> auras = GetAurasEffectingTile(unit.currentTile, unit);

            // Apply any auras that might be there
            foreach (EmittingUnitAuraTuple tuple in auras)
            {
                UpdateAuraOnUnit(tuple.emittingUnit, unit, tuple.aura, true);
            }
            // Apply the new unit's aura to the units around it
            ApplyUnitsAuras(unit, true);

            return visualsDelta;
        }

        // Helper methods //
        private void UpdateAurasOnDummyUnit(List<EmittingUnitAuraTuple> tuples, DummyUnitModel dummyModel, bool add)
        {
            // The dummy goes through the same add/remove path as a live unit, keyed by emitter
            // uid.
            foreach (var auraTuple in tuples)
            {
                UpdateAuraOnUnit(auraTuple.emittingUnit, dummyModel, auraTuple.aura, add);
            }
        }

        private void ApplyUnitsAuras(UnitModel emittingUnit, bool applied)
        {
            // Only applying is refused for a dead emitter; removal still runs so that its effects
            // can be cleared.
            if (!emittingUnit.IsAlive() && applied)
            {
                Logger.Error("Dead unit tried to apply aura : " + emittingUnit);
                return;
            }
            // For each Aura a unit has, apply the aura to units within range.
            List<AuraComponentModel> auraComponents = emittingUnit.GetAuraComponents();
            // An emitter with auras is listed as activated only when applying from a tile.
            // Applying with no tile, or removing, lists it as deactivated. A unit with no aura
            // components is listed in neither.
            if(auraComponents.Count > 0)
            {
                if (applied && emittingUnit.currentTile != null)
                {
                    visualsDelta.activatedAuraUnits.Add(emittingUnit);
                }
                else
                {
                    visualsDelta.deactivatedAuraUnits.Add(emittingUnit);
                }
            }
            
            // Without a tile there is no centre for the radius, so no effects change.
            if (emittingUnit.currentTile != null)
            {
                foreach (AuraComponentModel aura in auraComponents)
                {
                    // An aura with no effect entries has nothing to add or remove.
                    if (aura.effectTargetData == null || aura.effectTargetData.Count == 0)
                    {
                        continue;
                    }
                    DebugAura("Found an aura : " + aura.id + " from unit : " + emittingUnit.ToString());
                    UpdateAuraWithinRange(emittingUnit, aura, applied);
                }
            }
        }

        private void UpdateAuraWithinRange(UnitModel emittingUnit, AuraComponentModel aura, bool applied)
        {
            GridModel grid = currentMatchService.currentMatch.map.grid;
            int auraRadius = aura.GetAuraLongestRange();
            TileModelCollection tilesInRadius = grid.GetTilesInRadius(emittingUnit.currentTile.position, auraRadius);

            foreach (var tile in tilesInRadius)
            {
                UnitModel targetUnit = tile.unit;

                // Empty tiles and dead occupants are skipped.
                if (targetUnit == null || !targetUnit.IsAlive())
                    continue;

                bool affectsUnit = DoesAuraAffectUnit(aura, emittingUnit, targetUnit);

                if (affectsUnit)
                {
                    UpdateAuraOnUnit(emittingUnit, targetUnit, aura, applied);
                }
            }
        }

        private void UpdateAuraOnUnit(UnitModel emittingUnit, UnitModel targetUnit, AuraComponentModel aura, bool applied)
        {
            // Once DoesAuraAffectUnit has passed for any one entry, every entry's effect is added
            // or removed here; per-entry target groups are not checked again.
            foreach (AuraEffectTargetData auraData in aura.effectTargetData)
            {
                IComponentEffectModel effect = auraData.effect;
                UpdateEffectOnUnit(emittingUnit, targetUnit, effect, applied);
            }
        }

        private void UpdateEffectOnUnit(UnitModel emittingUnit, UnitModel targetUnit, IComponentEffectModel effect, bool applied)
        {
            // Status effects are keyed by effectId plus the emitter's uid. Each emitter therefore
            // contributes at most one copy of an effect, two emitters of the same aura give two
            // copies, and removal takes only the copy from this emitter. The delta is recorded
            // only when a copy is actually added or removed.
            if (applied)
            {
                var matchingEffect = targetUnit.statusEffects.Find(se => se.effectId == effect.effectId && se.sourceUnitUID == emittingUnit.uid);
                if (matchingEffect == null)
                {
                    DebugAura("Applying effect : " + effect.ToString() + " : to unit : " + targetUnit.ToString());
                    effect.AddNewEffect(targetUnit, emittingUnit.uid);
                    UpdateEffectsVisualDelta(targetUnit, effect, emittingUnit, true);
                }
            }
            else
            {
                var matchingEffect = targetUnit.statusEffects.Find(se => se.effectId == effect.effectId && se.sourceUnitUID == emittingUnit.uid);
                if (matchingEffect != null)
                {
                    DebugAura("Removing effect : " + matchingEffect.ToString() + " : from unit : " + targetUnit.ToString());
                    effect.RemoveEffect(targetUnit, matchingEffect);
                    UpdateEffectsVisualDelta(targetUnit, effect, emittingUnit, false);
                }
            }
        }

        private void UpdateEffectsVisualDelta(UnitModel targetUnit, IComponentEffectModel effect, UnitModel emittingUnit, bool addEffect)
        {
            // Changes are grouped per target unit: a list is created the first time a unit appears
            // in addedEffects or removedEffects, and each change appends one emitter/effect pair.
            EmittingUnitEffectTuple newTuple = new EmittingUnitEffectTuple();
            newTuple.effectModel = effect;
            newTuple.emittingUnitModel = emittingUnit;
            if (addEffect)
            {
                if (!visualsDelta.addedEffects.ContainsKey(targetUnit))
                {
                    visualsDelta.addedEffects.Add(targetUnit, new List<EmittingUnitEffectTuple>());
                }
                visualsDelta.addedEffects[targetUnit].Add(newTuple);
            }
            else
            {
                if (!visualsDelta.removedEffects.ContainsKey(targetUnit))
                {
                    visualsDelta.removedEffects.Add(targetUnit, new List<EmittingUnitEffectTuple>());
                }
                visualsDelta.removedEffects[targetUnit].Add(newTuple);
            }
        }

        private bool DoesAuraAffectUnit(AuraComponentModel aura, UnitModel emittingUnit, UnitModel targetUnit)
        {
            // Null targets and buildings are never affected; otherwise the aura applies if any of
            // its entries targets this unit's side.
            if (targetUnit == null)
                return false;
            return !targetUnit.isBuilding && aura.effectTargetData.Any(effectTargetData => IsValidTarget(emittingUnit, targetUnit, effectTargetData));
        }

        private static bool IsValidTarget(UnitModel emittingUnit, UnitModel targetUnit, AuraEffectTargetData effectTargetData)
        {
            // ALL matches anyone; ALLIED requires the same owner as the emitter, and ENEMY
            // requires a different one.
            return effectTargetData.targetGroup == EffectTargetType.ALL ||
                   ((targetUnit.owner == emittingUnit.owner) && effectTargetData.targetGroup == EffectTargetType.ALLIED) ||
                   ((targetUnit.owner != emittingUnit.owner) && effectTargetData.targetGroup == EffectTargetType.ENEMY);
        }

        private void DebugAura(string msg)
        {
        }

        /// <summary>
        /// Sums the percent of every attack-damage status effect on the unit; for example, two
        /// effects of 10 and 15 give 25. aura reports which sides supplied them.
        /// </summary>
        public int GetAttackBonus(UnitModel unit, out AuraIndicatorStatus aura)
        {
            int toReturn = 0;
            List<UnitStatusEffectModel> effects = GetStatusEffects(unit, "attack-damage", out aura);
            foreach (var effect in effects)
            {
                ComponentEffectVO effectVO = componentEffectData.GetKeyedData()[effect.effectId];
                AttackDamageComponentEffectVO buffEffectVO = effectVO as AttackDamageComponentEffectVO;
                toReturn += buffEffectVO.percent;
            }
            return toReturn;
        }

        /// <summary>
        /// Same pattern as GetAttackBonus for armor-type effects, summing each effect's armor
        /// value.
        /// </summary>
        public int GetArmorBonus(UnitModel unit, out AuraIndicatorStatus aura)
        {
            int toReturn = 0;
            List<UnitStatusEffectModel> effects = GetStatusEffects(unit, "armor", out aura);
            foreach (var effect in effects)
            {
                ComponentEffectVO effectVO = componentEffectData.GetKeyedData()[effect.effectId];
                ArmorComponentEffectVO buffEffectVO = effectVO as ArmorComponentEffectVO;
                toReturn += buffEffectVO.armor;
            }
            return toReturn;
        }

        public int GetMovementBonus(UnitModel unit, out AuraIndicatorStatus aura)
        {
            int toReturn = 0;
            // Movement uses slow-type effects and sums their move_points.
            List<UnitStatusEffectModel> effects = GetStatusEffects(unit, "slow", out aura);
            foreach (var effect in effects)
            {
                ComponentEffectVO effectVO = componentEffectData.GetKeyedData()[effect.effectId];
                SlowComponentEffectVO buffEffectVO = effectVO as SlowComponentEffectVO;
                toReturn += buffEffectVO.move_points;
            }
            return toReturn;
        }

        /// <summary>
        /// Returns the unit's status effects whose data type equals type, and classifies their
        /// sources by team id, unlike IsValidTarget, which compares owners. For example, one
        /// matching effect from a teammate and one from an opponent give BOTH; no matching effects
        /// give NONE.
        /// </summary>
        public List<UnitStatusEffectModel> GetStatusEffects(UnitModel unit, string type, out AuraIndicatorStatus aura)
        {
            bool friendlyEffect = false;
            bool enemyEffect = false;
            aura = AuraIndicatorStatus.NONE;
            var actual = new List<UnitStatusEffectModel>();

            foreach (var se in unit.statusEffects)
            {
                ComponentEffectVO effect = componentEffectData.GetKeyedData()[se.effectId];
                if (effect.type == type)
                {
                    actual.Add(se);
                    // Without a match service the effects are still returned but no side is
                    // recorded, so aura stays NONE.
                    if (currentMatchService != null)
                    {
                        // If no unit with the source uid is found, otherTeamId stays null and the
                        // effect counts as enemy, unless the unit's own team id is also null.
                        string otherTeamId = null;
                        foreach (PlayerStateModel player in currentMatchService.currentMatch.state.playerStates)
                        {
                            foreach (UnitModel u in player.units)
                            {
                                if (u.uid == se.sourceUnitUID)
                                {
                                    otherTeamId = u.owner.team.id;
                                }
                            }
                        }
                        // A unit without an owner still gets its effects returned but no side
                        // classification.
                        if (unit.owner != null)
                        {
                            if (unit.owner.team.id == otherTeamId)
                                friendlyEffect = true;
                            else
                                enemyEffect = true;
                        }
                    }
                }
            }
            if (friendlyEffect == true && enemyEffect == false)
            {
                aura = AuraIndicatorStatus.FRIENDLY;
            }
            else if (friendlyEffect == false && enemyEffect == true)
            {
                aura = AuraIndicatorStatus.ENEMY;
            }
            else if (friendlyEffect == true && enemyEffect == true)
            {
                aura = AuraIndicatorStatus.BOTH;
            }
            else
            {
                aura = AuraIndicatorStatus.NONE;
            }


            return actual;
        }
    }
}
