/*
 * Holds the live state of a match and flattens it into a MatchStateVO for storage. That state
 * covers players, neutral buildings, loot, overridden tiles, the turn counter and the uid
 * counters. ToStateVo walks the players in collection order, so each unit and building state is
 * tagged with its owner's index in playerStates. Neutral buildings and tile overrides are tagged
 * -1 instead. The uid counters, seed and result fields are copied across unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class MatchStateModel
    {
        public MatchModel match { get; private set; }
        public List<TerrainModel> tileOverrides { get; private set; }
        public PlayerStateCollection playerStates { get; private set; }
        public List<BuildingModel> neutralBuildings { get; private set; }
        public List<LootModel> loot { get; private set; }

        public int currentTurn { get; set; }
        /// <summary>
        /// Two turns make one day, counting from day 1: turns 0 and 1 give day 1, turn 2 gives
        /// floor(1.0)+1 = 2, and turn 5 gives floor(2.5)+1 = 3.
        /// </summary>
        public int currentDay { get { return Mathf.FloorToInt(currentTurn / 2f) + 1; } }
        public string winnerId { get; set; }
        public bool isSurrender { get; set; }
        public GameOverReason gameOverReason { get; set; }
        public int nextTerrainUid { get; set; }
        public int nextBuildingUid { get; set; }
        public int nextUnitUid { get; set; }
        public int nextLootUid { get; set; }
        public int randomSeed { get; set; }
        public string message { get; set; }

        public int DEBUG_DEPLOY_STYLE { get; set; }

        // Constructor
        public MatchStateModel(MatchModel matchModel)
        {
            match = matchModel;
            playerStates = new PlayerStateCollection();
            neutralBuildings = new List<BuildingModel>();
            loot = new List<LootModel>();
            tileOverrides = new List<TerrainModel>();
        }

        /// <summary>
        /// Delegates to the collection, so it is null when the current index is past the last
        /// player state.
        /// </summary>
        public PlayerStateModel currentPlayerState
        {
            get { return playerStates.currentPlayerState; }
        }

        /// <summary>
        /// Unit and building states come out grouped by player and then neutral buildings;
        /// MatchStateVO sorts them by uid when serialising.
        /// </summary>
        public MatchStateVO ToStateVo()
        {
            MatchStateVO stateVo = new MatchStateVO();
            List<PlayerStateVO> playerStateVos = new List<PlayerStateVO>();
            List<UnitStateVO> unitStateVos = new List<UnitStateVO>();
            List<TerrainStateVO> buildingStateVos = new List<TerrainStateVO>();
            List<LootStateVO> lootStateVos = new List<LootStateVO>();

            for (int index = 0; index < playerStates.Count; index++)
            {
                PlayerStateModel playerState = playerStates[index];
                playerStateVos.Add(playerState.ToVO());

                for (int unitIndex = 0; unitIndex < playerState.units.Count; unitIndex++)
                {
                    UnitModel unit = playerState.units[unitIndex];
                    // index is the player's position in playerStates, so reordering the collection
                    // changes the owner index written for each unit.
                    unitStateVos.Add(unit.ToStateVO(index));
                }

                for (int buildingIndex = 0; buildingIndex < playerState.buildings.Count; buildingIndex++)
                {
                    BuildingModel buildingModel = playerState.buildings[buildingIndex];
                    buildingStateVos.Add(buildingModel.ToStateVO(index));
                }
            }

            // add neutral building states
            for (int buildingId = 0; buildingId < neutralBuildings.Count; buildingId++)
            {
                BuildingModel building = neutralBuildings[buildingId];
                // -1 marks a building with no owning player.
                buildingStateVos.Add(building.ToStateVO(-1));
            }

            // add loot state vos
            for (int lootId = 0; lootId < loot.Count; lootId++)
            {
                LootModel lootModel = loot[lootId];
                lootStateVos.Add(lootModel.ToStateVO());
            }

            // Overridden tiles
            stateVo.tileOverrides = new List<TerrainStateVO>(
                tileOverrides.ConvertAll<TerrainStateVO>( (TerrainModel tm) => { return tm.ToStateVO(-1); })
                );

            // The current player is saved as an index into the same player order used for the
            // owner indexes above.
            stateVo.currentPlayerIndex = playerStates.currentPlayerStateIndex;
            stateVo.playerStates = playerStateVos;
            stateVo.unitStates = unitStateVos;
            stateVo.buildingStates = buildingStateVos;
            stateVo.lootStates = lootStateVos;
            stateVo.currentTurn = currentTurn;
            stateVo.nextTerrainUid = nextTerrainUid;
            stateVo.nextBuildingUid = nextBuildingUid;
            stateVo.nextUnitUid = nextUnitUid;
            stateVo.nextLootUid = nextLootUid;
            stateVo.randomSeed = randomSeed;
            stateVo.message = message;
            stateVo.DEBUG_DEPLOY_STYLE = DEBUG_DEPLOY_STYLE;
            stateVo.winnerId = winnerId;
            stateVo.isSurrender = isSurrender;
            return stateVo;
        }
    }
}
