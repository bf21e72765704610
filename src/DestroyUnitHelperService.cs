using System.Collections;
using UnityEngine;
using strange.extensions.signal.impl;
using strange.extensions.injector.api;
using System.Collections.Generic;

namespace RalveZa
{
    //Helper result object to hold the data result from the DestroyUnit command
    public class DestroyUnitPlayerHelperCommandResult
    {
        public TerrainModel targetNewTerrain;

        public DestroyUnitPlayerHelperCommandResult(TerrainModel targetNewTerrain, UnitModel unitModel, PlayerStateModel player, int initial, int final)
        {
            this.targetNewTerrain = targetNewTerrain;
            unit = unitModel;
            awardedPlayer = player;
            initialPoints = initial;
            newPoints = final;
        }

        public DestroyUnitPlayerHelperCommandResult(TerrainModel targetNewTerrain, UnitModel unitModel)
        {
            this.targetNewTerrain = targetNewTerrain;
            unit = unitModel;
            awardedPlayer = null;
        }

        public UnitModel unit { get; private set; }
        //The player who destroyed the unit and is therefore gaining the points
        public PlayerStateModel awardedPlayer { get; private set; }

        //Not including Bonus points, including base points, from the perspective of the awarded player
        public int initialPoints { get; private set; }
        public int newPoints { get; private set; }
        public LootModel loot { get; set; }
    }

    //This services have a couple of responsibilities: 
    //--SRP: We have two different execution modes. One we want to play animations, and another one we don't (like reconnect or when auras kill a unit).
    //The problem is, we either need two commands (one with anim, one without) or a service like this one.
    //Initially I create a second command (DestroyUnitWithoutAnim command) which is basically a copy of the DestroyUnit command, but generate a different result.
    //however, a number of commands need to call this logic as well not just the DestroyUnit command. And it is the same residue logic.
    //If I make new commands for each, we would have to call an rebroadcast a destroy unit command (doesn't sound nice). So all paths go 
    //trough this service to avoid duplicated logic.

    //The service returns a DestroyUnityHelperCommandResult with the data relevant to the result of the command.
    public class DestroyUnitHelperService : IDestroyUnitHelperService
    {
        [Inject]
        public ITerrainModelFactory terrainModelFactory { get; set; }

        [Inject]
        public ILootModelFactory lootModelFactory { get; set; }

        [Inject]
        public IAuraService auraService { get; set; }

        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public UnitKilledUnitSignal unitKilledUnitSignal { get; set; }

        [Inject]
        public UnitKilledPointsAwardedSignal unitKilledPointsAwardedSignal { get; set; }

        [Inject]
        public IRewardsService rewardsService { get; set; }

        [Inject]
        public IGameObjectService<TerrainModel> terrainGameObjectService { get; set; }

        [Inject]
        public IMatchGridService gridService { get; set; }

        [Inject]
        public IGameObjectService<LootModel> lootGameObjectService{ get; set; }

        [Inject]
        public IOperationExecutor operationExecutor { get; set; }

        [Inject]
        public IGameObjectService<UnitModel> unitViewService { get; set; }

        public DestroyUnitHelperService()
        {

        }

        /// <summary>
        /// Changes the match state at once; the views are updated later through PlayWithoutAnim or
        /// an animated path using the returned result.
        /// </summary>
        public DestroyUnitPlayerHelperCommandResult Execute(PlayerStateModel awardedPlayer, UnitModel destroyedUnit)
        {
            TerrainModel terrainModel = null;
            // A building is removed through its tile and replaced with destroyed terrain; any
            // other unit leaves its owner and the aura service.
            if (destroyedUnit.isBuilding)
            {
                terrainModel = DestroyBuilding(destroyedUnit, currentMatchService.currentMatch);
            }
            else
            {
                //Remove killed unit from player owning it (only in non buildings case)
                if(destroyedUnit.owner != null) destroyedUnit.owner.DestroyUnit(destroyedUnit);
                auraService.KillUnit(destroyedUnit);
            }

            DestroyUnitPlayerHelperCommandResult result;
            // Points go only to a given player in matches that score points; otherwise the result
            // carries no awarded player and zero points.
            if (currentMatchService.currentMatch.settings.pointsScoring && awardedPlayer != null)
            {
                var initialPoints = awardedPlayer.objectivesBonusPoints;
                // For example, 40 points held plus a unit worth 15 gives initial 40 and new 55.
                awardedPlayer.objectivesBonusPoints += destroyedUnit.pointValue;
                var newPoints = awardedPlayer.objectivesBonusPoints;
                result = new DestroyUnitPlayerHelperCommandResult(terrainModel, destroyedUnit, awardedPlayer, initialPoints, newPoints);
            }
            else
            {
                result = new DestroyUnitPlayerHelperCommandResult(terrainModel, destroyedUnit);
            }

            // Set for every outcome, and null when nothing drops.
            result.loot = GetLootModel(destroyedUnit);
            return result;
        }

        private TerrainModel DestroyBuilding(UnitModel associatedBuildingUnit, MatchModel currentMatch)
        {
            MatchStateModel state = currentMatch.state;
            TileModel tile = associatedBuildingUnit.currentTile;
            // Null when the tile's terrain is not a BuildingModel, in which case the neutral
            // removal removes nothing.
            BuildingModel building = tile.terrain as BuildingModel;

            //Destroy the associated building unit
            if (associatedBuildingUnit.owner == null)
            {
                currentMatch.state.neutralBuildings.Remove(building);
                // Only neutral buildings clear the tile by hand; an owned building is expected to
                // leave through its owner's DestroyUnit.
                associatedBuildingUnit.currentTile.unit = null;
            }// If not a neutral building, remove it from its owner
            else
            {
                //Remove killed unit from player owning it
                associatedBuildingUnit.owner.DestroyUnit(associatedBuildingUnit);
            }

            //Create a new terrain, with the result of destroying the building and add it to the state tiles overrides
            tile.terrain = terrainModelFactory.CreateTerrainModel(tile.terrain.destroyedTileId, tile.position.x, tile.position.y);
            // Recorded as an override so the changed terrain is part of the match state.
            state.tileOverrides.Add(tile.terrain);

            return tile.terrain;
        }

        //Receives the data necessary to calculate the result and generates the result data to be used by the view after the helper command execution
        private LootModel GetLootModel(UnitModel destroyedUnit)
        {
            // If player destroys unit, Drop loot in unit's current tile
            // else if what we are destroying is a building, we are assuming the loot would drop where the unit died... please change if not valid assumption.
            // This command shouldn't get called otherwise

            if (!string.IsNullOrEmpty(destroyedUnit.droppedLootId) && currentMatchService.currentMatch.settings.unitLootDrop)
            {
                // Read after the building path runs, which does not change the unit's currentTile
                // reference.
                TileModel currentTile = destroyedUnit.currentTile;
                LootStateVO lootVO = new LootStateVO()
                {
                    id = destroyedUnit.droppedLootId,
                    x = currentTile.position.x,
                    y = currentTile.position.y
                };

                LootModel lootModel = lootModelFactory.CreateLootModel(lootVO);
                return lootModel;
            }

            return null;
        }

        //Animationless execution version, must be sync.
        public void PlayWithoutAnim(DestroyUnitPlayerHelperCommandResult result)
        {
            // Only buildings change terrain, so only they need a new terrain object.
            if (result.unit.isBuilding)
            {
                operationExecutor.Execute(terrainGameObjectService.CreateNewGameObject(new CreateGameObjectRequest<TerrainModel>(result.targetNewTerrain)));
            }

            unitKilledUnitSignal.Dispatch(result.unit, result.unit.owner);

            if (result.awardedPlayer != null)
            {
                unitKilledPointsAwardedSignal.Dispatch(result.awardedPlayer, result.unit, result.initialPoints, result.newPoints);
            }

            // Matches the chassis string exactly; other spellings give no achievement.
            if (result.unit.chassisType == "tank")
            {
                rewardsService.TrackAchievementEvent("kill_tank");
            }

            // Loot is created last; CreateLoot ends at once when the result has no loot.
            operationExecutor.Execute(CreateLoot(result.loot));
        }

        private IEnumerator CreateLoot(LootModel lootModel)
        {
            if (lootModel == null)
                yield break;

            CreateGameObjectRequest<LootModel> lootRequest = new CreateGameObjectRequest<LootModel>(lootModel);
            // Places the loot view on the loot layer of the grid at the tile where it dropped.
            lootRequest.initialPosition = gridService.TileToWorld(lootModel.currentTile.position, MatchGridLayer.Loot);

            yield return operationExecutor.ExecuteYieldable(lootGameObjectService.CreateNewGameObject(lootRequest));
        }
    }
}
