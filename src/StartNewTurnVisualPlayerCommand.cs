/*
 * Shows the start of a turn from a StartNewTurnPlayerCommandResult. The camera blends to the
 * gameplay view and centers on the heat-map peak built from the player's units and buildings,
 * while the funds tally runs alongside. Destroyed units are focused and play their destroy
 * animations one after another. Status effect views are then started or stopped, and the two aura
 * deltas are applied.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa {
    public class StartNewTurnVisualPlayerCommand : VisualPlayerCommand {
        [Inject]public IGameObjectService<UnitModel> unitViewService { get; set; }
        [Inject]public IUnitIndicatorsService unitIndicatorsService { get; set; }
        [Inject]public IGameObjectService<PlayerStateModel> playerGameObjectService { get; set; }
        [Inject] public IMatchCameraService matchCameraService { get; set; }
        [Inject] public ICurrentMatchService currentMatchService { get; set; }
        [Inject] public UnitKilledPointsAwardedSignal unitKilledPointsAwardedSignal { get; set; }
        [Inject] public IMatchGridService gridService { get; set; }
        [Inject] public IGameObjectService<LootModel> lootGameObjectService {get; set;}
        [Inject] public UpdateAuraVisualsWithDeltaSignal updateAuraVisualsWithDeltaSignal { get; set; }
        [Inject] public IDestroyUnitHelperService destroyUnitHelperService { get; set; }

        public override IEnumerator Play(IPlayerCommandResult commandResult, string visualMode) {
            var result = (StartNewTurnPlayerCommandResult)commandResult;

            matchCameraService.BlendToGamePlayCamera();
            FocusOnMostPopulatedArea(result.playerState);
            
			GameObject playerGo = playerGameObjectService.GetGameObject(result.playerState);
			PlayerMediator playerMediator = playerGo.GetComponent<PlayerMediator>();
            // Not awaited, so the credit tally animates while destroyed units play out.
            StartCoroutine(playerMediator.TallyCredits(result.initialFunds, result.finalFunds));

            foreach (var unitDestroyed in result.unitsDestroyed) {
                GameObject unitGO = unitViewService.GetGameObject(unitDestroyed.unit);
                // A unit without a game object has nothing to animate and is skipped.
                if (unitGO == null) {
                    continue;
                }
                //focus on unit being removed
                if (!matchCameraService.IsInFocusArea(unitDestroyed.unit.currentTile)) {
                    matchCameraService.CenterOnto(unitDestroyed.unit.currentTile);
                    while (!matchCameraService.IsInFocusArea(unitDestroyed.unit.currentTile)) {
                        yield return null;
                    }
                }

                UnitView unitView = unitGO.GetComponent<UnitView>();
                yield return StartCoroutine(unitView.PlayDestroyedAnimCoroutine());
                // The model-side cleanup is applied only after the destroy animation has finished.
                destroyUnitHelperService.PlayWithoutAnim(unitDestroyed);
            }
            //status effects updated or removed
            foreach (var statusEffectChanges in result.effectChanges) {
                PlayUnitStatusEffectChanges(statusEffectChanges);
            }

            // Index 0 is the current player's aura delta and index 1 the opponent's, as
            // StartNewTurnPlayerCommand adds them.
            updateAuraVisualsWithDeltaSignal.Dispatch(result.auraVisualDeltas[0]);
            updateAuraVisualsWithDeltaSignal.Dispatch(result.auraVisualDeltas[1]);
        }

        private void FocusOnMostPopulatedArea (PlayerStateModel playerState) {
            PlayboardHeatMap heatMap = BuildHeatmap(playerState);
            Point2 point;
            // Falls back to the densest ally building area when MaxHeatPosition finds no ally-unit
            // peak.
            if (!heatMap.MaxHeatPosition(PlayboardHeatMapProperty.AllyUnits, out point)) {
                heatMap.MaxHeatPosition(PlayboardHeatMapProperty.AllyBuildings, out point);
            }
			matchCameraService.CenterOnto(gridService.TileToWorld(point));
        }

        public PlayboardHeatMap BuildHeatmap(PlayerStateModel playerState)
        {
            MapModel map = currentMatchService.currentMatch.map;
            PlayboardHeatMap heatMap = new PlayboardHeatMap(map.width, map.height);

            foreach(UnitModel u in playerState.units) {
                float multiplier = 1.0f;
                if (u.isDravavik) {
                    // Dravavik units and HQ buildings get extra weight, so the camera leans toward
                    // them.
                    multiplier = 1.4f;
                }
                heatMap.Add(u, false, multiplier);
            }

            foreach(BuildingModel b in playerState.buildings) {
                float multiplier = 1.0f;
                // The match is by prefix, so any id beginning with hq gets the weight.
                if (b.id.StartsWith("hq")) {
                    multiplier = 1.1f;
                }
                heatMap.Add(b, false, multiplier);
            }

            return heatMap;
        }

        public void PlayUnitStatusEffectChanges(BaseAffectedTarget result) {
            UnitModel unit = result.targetUnit;
            GameObject unitGo = unitViewService.GetGameObject(unit);
            // Units loaded into a carrier or no longer alive get no effect visuals.
            if (unit.IsLoadedIntoUnit()) {
                return;
            }
            if (!unit.IsAlive()) {
                return;
            }

            foreach (var effectModel in result.targetEffectChanges.updatedEffects) {
                // ConditionallyAddViewComponent is used for both lists, so the view exists before
                // it is looped or stopped.
                var view = effectModel.effect.ConditionallyAddViewComponent(unitGo, effectModel.status);
                view.StartEffectLoop();
            }
            foreach (var effectModel in result.targetEffectChanges.removedEffects) {
                var view = effectModel.effect.ConditionallyAddViewComponent(unitGo, effectModel.status);
                view.StopEffect();
            }
            // Indicators are refreshed with the unit's current hp after its effect views change.
            StartCoroutine(unitIndicatorsService.UpdateAllIndicatorsForUnit(unit, unit.hp));
        }
    }
}
