/*
 * Replays a resolved attack on screen. Play copies the result into fields: the attacker's view,
 * its health before and after, the target views split into units and buildings, and the tiles hit.
 * It then runs PlayAttackAnimations. The impact callbacks read those fields later, so Play must
 * have run for the same attack first. On a final impact they dispatch attacked signals, apply
 * status effect changes to survivors, and play destruction without animation for destroyed pieces.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace RalveZa
{
    public partial class AttackUnitVisualPlayerCommand : MoveOrActUnitVisualCommand<AttackUnitCommandResult>
    {
		#region Injections
        [Inject]
        public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

        [Inject]
        public IGameObjectService<BuildingModel> buidlingGameObjectService { get; set; }

        [Inject]
        public IGameObjectService<TerrainModel> terrainGameObjectService { get; set; }

        [Inject]
        public IRewardsService rewardsService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public UnitKilledUnitSignal unitKilledUnitSignal { get; set; }

        [Inject]
        public UnitAttackedUnitSignal unitAttackedUnitSignal { get; set; }

        [Inject]
        public UnitKilledPointsAwardedSignal unitKilledPointsAwardedSignal { get; set; }

        [Inject]
        public IGameObjectService<LootModel> lootGameObjectService { get; set; }

        [Inject]
        public IMatchGridService gridService { get; set; }

        [Inject]
        public IDestroyUnitHelperService destroyUnitHelperService { get; set; }
        #endregion

        /// <summary>
        /// Set from the result in Play; it decides whether affectedTiles comes from the result's
        /// tile list or from each target's tile.
        /// </summary>
        protected bool isAoeAttack;
        protected bool isPlayback;
        protected AttackUnitCommandResult commandResult;
        protected int numTargets;
        protected int attackerHealth;
        protected int attackerInitialHealth;
        protected bool attackerIsAlive;
        protected bool anyUnitCounterAttacked;
        protected List<UnitView> targetUnitViews;
        protected List<BuildingView> targetBuildingViews;
        protected List<GamePieceView> targetGamePieceViews;
        protected UnitModel attackerUnit;
        protected GameObject attackerGameObject;
        protected UnitView attackerUnitView;
        protected List<TileModel> affectedTiles;

        /// <summary>
        /// Caches per-attack state in fields so the impact callbacks can read it later. When there
        /// are no affected targets, only an area attack over its affected tiles is played.
        /// </summary>
        protected override IEnumerator Play(AttackUnitCommandResult result, PlayerCommandVisualMode visualMode)
        {
            commandResult = result;
            isPlayback = visualMode == PlayerCommandVisualMode.Playback;
            isAoeAttack = result.isAoeAttack;
            numTargets = commandResult.affectedTargets.Count;
            if (numTargets == 0)
            {
                if (isAoeAttack && commandResult.affectedTiles != null && commandResult.affectedTiles.Count > 0)
                {
                    attackerUnit = commandResult.unit;
                    attackerGameObject = unitGameObjectService.GetGameObject(attackerUnit);
                    attackerUnitView = attackerGameObject.GetComponent<UnitView>();
                    affectedTiles = commandResult.affectedTiles;
                    yield return StartCoroutine(NoAffectedTargetsAoeAttack());
                }
                yield break;
            }

            // Only the first affected target's attacker values are read; index 0 exists here
            // because numTargets is above zero.
            attackerHealth = commandResult.affectedTargets[0].attackerUnitFinalHealth;
            attackerInitialHealth = commandResult.affectedTargets[0].attackerUnitInitialHealth;
            attackerIsAlive = attackerHealth > 0;
            // True when at least one target counter-attacked.
            anyUnitCounterAttacked = commandResult.affectedTargets.Any(t => t.targetCounterAttacked);

            targetGamePieceViews = new List<GamePieceView>();
            targetBuildingViews = new List<BuildingView>();
            targetUnitViews = new List<UnitView>();
            foreach (AffectedTarget target in commandResult.affectedTargets)
            {
                // A building target is looked up through targetInitTerrain cast to BuildingModel,
                // not through targetUnit. Its view goes into both the general list and the
                // building list.
                if (target.targetUnit.isBuilding)
                {
                    BuildingView buildingView = buidlingGameObjectService.GetGameObject(target.targetInitTerrain as BuildingModel).GetComponent<BuildingView>();
                    targetGamePieceViews.Add(buildingView);
                    targetBuildingViews.Add(buildingView);
                }
                else
                {
                    UnitView unitView = unitGameObjectService.GetGameObject(target.targetUnit).GetComponent<UnitView>();
                    targetGamePieceViews.Add(unitView);
                    targetUnitViews.Add(unitView);
                }
            }
            attackerUnit = commandResult.unit;
            attackerGameObject = unitGameObjectService.GetGameObject(attackerUnit);
            attackerUnitView = attackerGameObject.GetComponent<UnitView>();

            if (isAoeAttack)
            {
                affectedTiles = commandResult.affectedTiles;
            }
            else
            {
                // For a single-target or multi-target attack that is not area-of-effect, the tiles
                // are each target's tile, in target order.
                affectedTiles = commandResult.affectedTargets.Select(t => t.targetTile).ToList();
            }
            yield return StartCoroutine(PlayAttackAnimations());
        }

        /// <summary>
        /// Non-final impacts are ignored, so signals and effect changes happen once per attack, on
        /// the last hit.
        /// </summary>
        private void AttackImpactCallback(bool finalImpact)
        {
            if (!finalImpact)
            {
                return;
            }

            foreach (var targetUnitView in targetUnitViews)
            {
                // Each unit view is matched back to its AffectedTarget by uid. Damage is initial
                // minus final health, for example 10 to 4 gives 6.
                AffectedTarget affectedTarget = commandResult.affectedTargets.Find(at => at.targetUnit.uid == targetUnitView.associatedUnit.uid);
                var damage = affectedTarget.targetUnitInitialHealth - affectedTarget.targetUnitFinalHealth;
                unitAttackedUnitSignal.Dispatch(this.attackerUnit, affectedTarget.targetUnit, damage);

                // A surviving target gets its effect changes applied. A destroyed one skips them
                // and is removed without a death animation.
                if (affectedTarget.targetDestroyed == null)
                {
                    this.UpdateEffects(affectedTarget.targetEffectChanges, targetUnitView.gameObject);
                }
                else
                {
                    this.destroyUnitHelperService.PlayWithoutAnim(affectedTarget.targetDestroyed);
                }
            }
            // Buildings get no attacked signal or effect update here, only destruction when
            // targetDestroyed is set.
            foreach (var targBuildingViewy in targetBuildingViews)
            {
                AffectedTarget affectedTarget = commandResult.affectedTargets.Find(at => at.targetUnit.uid == targBuildingViewy.associatedBuilding.associatedUnitBuilding.uid);
                if (affectedTarget.targetDestroyed != null)
                {
                    this.destroyUnitHelperService.PlayWithoutAnim(affectedTarget.targetDestroyed);
                }
            }
        }

        /// <summary>
        /// Damage to the attacker comes from the cached health pair, for example 8 to 0 gives 8.
        /// Because attackerIsAlive is then false, attackerDestroyed is played instead of effect
        /// updates.
        /// </summary>
        private void CounterAttackImpactCallback(bool finalImpact, AffectedTarget counterAttackerTarget)
        {
            if (!finalImpact)
            {
                return;
            }

            var damage = attackerInitialHealth - attackerHealth;
            unitAttackedUnitSignal.Dispatch(counterAttackerTarget.targetUnit, this.attackerUnit, damage);

            if (attackerIsAlive)
            {
                this.UpdateEffects(counterAttackerTarget.attackerEffectChanges, this.attackerGameObject);
            }
            else
            {
                this.destroyUnitHelperService.PlayWithoutAnim(counterAttackerTarget.attackerDestroyed);
            }
        }

        /// <summary>
        /// Only the new and removed lists are applied; updatedEffects is not read here. A removed
        /// effect with no view component on the unit gets one added conditionally, so that
        /// StopEffect can be called on it.
        /// </summary>
        private void UpdateEffects(EffectChanges effectChanges, GameObject unitGO)
        {
            foreach (var effectTuple in effectChanges.newEffects)
            {
                var go = effectTuple.effect.AddViewComponent(unitGO, effectTuple.status);
                StartCoroutine(go.PlayNewEffect());
            }
            foreach (var effectTuple in effectChanges.removedEffects)
            {
                var go = effectTuple.effect.GetViewComponent(unitGO, effectTuple.status);
                if(go == null)
                {
                    go = effectTuple.effect.ConditionallyAddViewComponent(unitGO, effectTuple.status);
                }
                go.StopEffect();
            }
        }

        /// <summary>
        /// Each tile gets a placeholder AffectedTarget holding only its tile, and the view list
        /// stays empty. The animation coroutine is started but not awaited, so this coroutine ends
        /// at once.
        /// </summary>
        private IEnumerator NoAffectedTargetsAoeAttack()
        {
            List<AffectedTarget> affectedTargets = affectedTiles.Select(t => new AffectedTarget { targetTile = t }).ToList();
            List<GamePieceView> affectedTargetViews = new List<GamePieceView>();
            StartCoroutine(attackerUnitView.PlayAttackAnimCoroutine(commandResult.attackComponentUsed, affectedTargets, affectedTiles, affectedTargetViews, null));
            yield break;
        }
    }
}
