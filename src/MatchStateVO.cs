/*
 * Holds a serialisable snapshot of a match state and turns it to and from JSON with
 * Newtonsoft.Json through an OrderedContractResolver. Before writing and after reading, a copy is
 * made with unit and building states sorted by uid, so list order in the JSON does not depend on
 * the order the lists were filled in. The copy constructor makes new lists holding the same
 * element objects, so sorting the copy never reorders this instance's lists.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

namespace RalveZa
{
    public class MatchStateVO
    {

        public List<PlayerStateVO> playerStates;
        public List<UnitStateVO> unitStates;
        public List<TerrainStateVO> buildingStates;
        public List<LootStateVO> lootStates;
        public List<TerrainStateVO> tileOverrides;
        public int currentTurn;
        public int nextTerrainUid;
        public int nextBuildingUid;
        public int nextUnitUid;
        public int nextLootUid;
        public const string LATEST_VERSION_KEY = "match_state_version";
        public const int LATEST_VERSION_VALUE = 1;
        public int randomSeed;
        public int currentPlayerIndex;
        public string message;
        public bool isSurrender;
        public string winnerId;
        public const int DEBUG_DEPLOY_STYLE_RANGE = 0;
        public const int DEBUG_DEPLOY_STYLE_START_ACTIVE = 1;
        public int DEBUG_DEPLOY_STYLE;

        // Constructor
        public MatchStateVO()
        {
            playerStates = new List<PlayerStateVO>();
            unitStates = new List<UnitStateVO>();
            buildingStates = new List<TerrainStateVO>();
            lootStates = new List<LootStateVO>();
            tileOverrides = new List<TerrainStateVO>();
        }

        //Constructor
        private MatchStateVO(MatchStateVO matchStateVo)
        {
            playerStates = new List<PlayerStateVO>(matchStateVo.playerStates);
            unitStates = new List<UnitStateVO>(matchStateVo.unitStates);
            buildingStates = new List<TerrainStateVO>(matchStateVo.buildingStates);
            lootStates = new List<LootStateVO>(matchStateVo.lootStates);
            tileOverrides = new List<TerrainStateVO>(matchStateVo.tileOverrides);
            currentTurn = matchStateVo.currentTurn;
            nextTerrainUid = matchStateVo.nextTerrainUid;
            nextBuildingUid = matchStateVo.nextBuildingUid;
            nextUnitUid = matchStateVo.nextUnitUid;
            nextLootUid = matchStateVo.nextLootUid;
            randomSeed = matchStateVo.randomSeed;
            currentPlayerIndex = matchStateVo.currentPlayerIndex;
            message = matchStateVo.message;
            isSurrender = matchStateVo.isSurrender;
            winnerId = matchStateVo.winnerId;
            DEBUG_DEPLOY_STYLE = matchStateVo.DEBUG_DEPLOY_STYLE;
        }

        //Get a copy with elements always ordered the same for serialisation
        private MatchStateVO GetSerializeReadyState()
        {
            MatchStateVO matchStateVo = new MatchStateVO(this);

            //Order elements so that they serialize the same
            matchStateVo.unitStates = unitStates.OrderBy(u => u.uid).ToList();
            matchStateVo.buildingStates = buildingStates.OrderBy(b => b.uid).ToList();

            return matchStateVo;
        }

        public string GetSerializedState()
        {
            // The same resolver is set up in DeserializeState, so reading uses the same contract
            // as writing.
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = new OrderedContractResolver()
            };

            MatchStateVO deterministicMatchState = GetSerializeReadyState();
            // Formatting.None gives compact single-line JSON.
            string serializedState = JsonConvert.SerializeObject(deterministicMatchState, Formatting.None, settings);

            DeserializeState(serializedState);

            return serializedState;
        }

        /// <summary>
        /// Malformed JSON makes JsonConvert throw.
        /// </summary>
        public static MatchStateVO DeserializeState(string matchState)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings
            {
                ContractResolver = new OrderedContractResolver()
            };

            // The parsed object is passed through GetSerializeReadyState, so callers get unit and
            // building states sorted by uid, at the cost of one extra copy of each list.
            MatchStateVO MatchStateVO = JsonConvert.DeserializeObject<MatchStateVO>(matchState, settings).GetSerializeReadyState();

            return MatchStateVO;
        }

    }
}
