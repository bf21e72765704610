using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

using strange.extensions.command.impl;

namespace RalveZa
{
	/// <summary>
	/// Picks the match state to start from: an existing one in the init params is kept, otherwise a
	/// new one is built or a saved snapshot is restored.
	/// </summary>
	public class GetMatchStateVoCommand : Command
	{
		[Inject]
		public IVersionedKeyedGameDataProvider<TerrainVO> terrainData { get; set; }
		[Inject]
		public IVersionedKeyedGameDataProvider<LootVO> lootData { get; set; }
		[Inject]
		public IUnitDataProvider unitData { get; set; }
		[Inject]
		public IComponentedUnitFactory componentedUnitFactory { get; set; }

		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

		[Inject]
		public MatchStateInitParams initParams { get; set; }

		[Inject]
		public IEntityUpgradeService entityUpgradeService { get; set; }

		public override void Execute()
		{
			// A state already supplied by an earlier step is never rebuilt here.
			if (initParams.matchStateVo == null)
			{
				initParams.matchStateVo = CreateMatchState(initParams.match, initParams.isMatchReplayMode, out initParams.isNewMatch, initParams.userId);
			}
		}

		/// <summary>
		/// Replay mode forces a fresh state even when a snapshot exists. A new match writes the
		/// same serialized state into both snapshots, so a later load finds a valid previous and
		/// final snapshot.
		/// </summary>
		protected MatchStateVO CreateMatchState(MatchModel match, bool forceNewMatch, out bool isNewMatch, string userId)
		{
			if (string.IsNullOrEmpty(match.vo.previous_snapshot) || forceNewMatch)
			{
				MatchStateVO matchStateVO = CreateNewMatchStateVO(match);
				match.vo.previous_snapshot = match.vo.final_snapshot = matchStateVO.GetSerializedState();
				isNewMatch = true;
				return matchStateVO;
			}
			else
			{
				isNewMatch = false;
				return LoadStateVoFromSnapshot(match, userId);
			}
		}

		/// <summary>
		/// Uses the final snapshot by default. When replays are on, PNP restores the previous
		/// snapshot so the last turn can be replayed. PVP does the same, but only when the previous
		/// snapshot's current player is not the local player.
		/// </summary>
		private MatchStateVO LoadStateVoFromSnapshot(MatchModel match, string userId)
		{
			string serializedMatchState = match.vo.final_snapshot;

			if (!GameProperties.skipReplay)
			{
				if (match.type == MatchType.PNP)
				{
					// In this case, we want to replay the turn that was complete, and if there was a replay saved from the previous turn, use that instead!
					serializedMatchState = match.vo.previous_snapshot;
				}
				else if (match.type == MatchType.PVP)
				{
					// Deserialized even when it is not returned, because its current player index
					// decides which snapshot is used.
					MatchStateVO prevStateVo = MatchStateVO.DeserializeState(match.vo.previous_snapshot);

					int localPlayerIndex = match.players.GetPlayerIndex(userId);
					if (prevStateVo.currentPlayerIndex != localPlayerIndex)
					{
						// If the opponent did not do the last turn
						//   This happens with iPhone game center CoTurn matches, and from coming in from notifications.  When you open the app and we auto-select the last match you were in, it will always be replayed since it probably wasn't when you started
						return prevStateVo;
					}
				}
			}

			return MatchStateVO.DeserializeState(serializedMatchState);
		}
		
		/// <summary>
		/// Uid counters start at the count of each list, except buildings, which start after the
		/// highest building uid. Players are built last because their HQ lists read the finished unit states.
		/// </summary>
		private MatchStateVO CreateNewMatchStateVO(MatchModel match)
		{
			MatchStateVO matchStateVO = new MatchStateVO();
			
			matchStateVO.buildingStates = InitBuildingModels(match.map.vo.terrain_locations);
			matchStateVO.nextBuildingUid = matchStateVO.buildingStates.Count > 0 ? matchStateVO.buildingStates.Max(b => b.uid) + 1 : 0;
			// Read before anything fills tileOverrides, so this reflects only the overrides a new
			// state starts with.
			matchStateVO.nextTerrainUid = matchStateVO.tileOverrides.Count;
			matchStateVO.unitStates = InitUnitModels(match.settings.vo.units_initial);
			matchStateVO.nextUnitUid = matchStateVO.unitStates.Count;
			matchStateVO.lootStates = InitLootModels(match.settings.vo.loot_groups);
			matchStateVO.nextLootUid = matchStateVO.lootStates.Count;
			matchStateVO.playerStates = InitPlayerStateModels(match.players, match.settings.objectiveIds, matchStateVO.unitStates, match.settings.vo.funds_income, match.settings.vo.funds_initial);
			matchStateVO.DEBUG_DEPLOY_STYLE = 1;
			return matchStateVO;
		}

		private List<PlayerStateVO> InitPlayerStateModels(PlayerCollection players, List<string> objectiveIds, List<UnitStateVO> unitStates, List<int> fundsIncome, List<int> initialFunds)
		{
			List<PlayerStateVO> playerStateVos = new List<PlayerStateVO>();
			for (int i = 0; i < players.Count; ++i)
			{
				PlayerModel player = players[i];
				PlayerStateVO playerStateVO = new PlayerStateVO();
				playerStateVO.hqDeployedUnits = new List<string>();
				playerStateVO.objectiveStates = new List<ObjectiveStateVO>();
				// Index into the per-player funds lists: the player with id "cpu" reads slot 1,
				// every other player slot 0. A list too short for the slot, or a null list, gives
				// 0.
				int playerDataIndex = 0;
				if (player.id == "cpu")
				{
					// The eventual goal is that match data contains all necessary data required to satisfy the match, so that
					// if you are given the match state vo, you'll also be given an array of all of the player-level stuff and
					// you can just pass that in without hacks like this, where the data is clearly named "cpu", you rely on the ai data to be cpu.  Ideally,
					// one could change the name of the ai players in the match to Foobar, and the client/server would still work.
					playerDataIndex = 1;
				}
				playerStateVO.funds = initialFunds != null && initialFunds.Count > playerDataIndex ? initialFunds[playerDataIndex] : 0;
				playerStateVO.fundsIncome = fundsIncome != null && fundsIncome.Count > playerDataIndex ? fundsIncome[playerDataIndex] : 0;
			
				// Objectives are attached to the first player only.
				if (i == 0)
				{
					foreach (string objectiveId in objectiveIds)
					{
						playerStateVO.objectiveStates.Add(new ObjectiveStateVO() { objective_id = objectiveId });
					}
				}
				
				// Only units whose id starts with "unit_dravavik_" or "chief" and are owned by this
				// player index count as HQ-deployed.
				playerStateVO.hqDeployedUnits.AddRange( unitStates.Where(us => us.owner == i && (us.id.StartsWith("unit_dravavik_") || us.id.StartsWith("chief")) ).Select( us => us.id ).ToList() );
				// A Dravavik on the map from the start is the player's CEO, as deploying one makes it.
				playerStateVO.selectedCeoUnitID = playerStateVO.hqDeployedUnits.FirstOrDefault(id => id.StartsWith("unit_dravavik_"));
				
				playerStateVos.Add(playerStateVO);
			}

			return playerStateVos;
		}
		
		/// <summary>
		/// Buildings take the index of their terrain location as uid, so uids can have gaps where
		/// non-buildings were skipped. A second entry on an already used tile is logged and
		/// dropped.
		/// </summary>
		private List<TerrainStateVO> InitBuildingModels(List<TerrainLocationVO> terrainLocationVos)
		{
			List<TerrainStateVO> buildingStates = new List<TerrainStateVO>();
			for (int i = 0; i < terrainLocationVos.Count; i++)
			{
				TerrainLocationVO terrainLocation = terrainLocationVos[i];
				if (buildingStates.Find(t => t.x == terrainLocation.x && t.y == terrainLocation.y) != null)
				{
					Logger.Error(string.Format("Already processed building @{0}", terrainLocation));
					continue;
				}
				
				TerrainStateVO markerTerrainState = InitBuildingState(terrainLocation, i);
				if (markerTerrainState != null)
				{
					buildingStates.Add(markerTerrainState);
				}
			}

			return buildingStates;
		}

		/// <summary>
		/// Returns null for terrain that is not a building or has no assets; callers must skip
		/// null.
		/// </summary>
		private TerrainStateVO InitBuildingState(TerrainLocationVO terrainLocation, int uid)
		{
			TerrainStateVO result = terrainLocation.ToStateVO();
			TerrainVO terrainData = this.terrainData[result.id];
			if (!terrainData.isABuilding)
			{
				return null;
			}

			if (terrainLocation.assets.Count <= 0)
			{
				Logger.Warn("HACK: Ignoring building with no assets.");
				return null;
			}
			
			result.uid = uid;

			int owner = -1;
			if (result.owner != -1)
			{
				owner = result.owner;
			}

			// The building's unit gets uid 5000 plus the building uid, so building 3 makes unit
			// 5003. The level of 0 sends the class through the level lookup instead of the owner's
			// mapping.
			result.unitBuildingState = CreateNewUnit(result.id.ToUpper(), string.Empty, 0, 5000 + result.uid, result.x, result.y, owner, true);

			return result;
		}

		private List<UnitStateVO> InitUnitModels(List<UnitLocationVO> unitLocations)
		{
			List<UnitStateVO> unitStates = new List<UnitStateVO>();
			if (unitLocations != null)
			{
				for (int i = 0; i < unitLocations.Count; i++)
				{
					UnitLocationVO unitVO = unitLocations[i];
					 UnitStateVO unitState = CreateNewUnit(unitVO.id, unitVO.skin, unitVO.level, unitVO.uid, unitVO.x, unitVO.y, unitVO.owner, false);
					if (unitState != null)
					{
						unitStates.Add(unitState);
					}
				}
			}

			return unitStates;
		}

		/// <summary>
		/// Owned units with a negative level resolve their id through the owner's class-to-data
		/// map; all others resolve by class and level. A missing mapping logs and returns null, and
		/// that null is left out of the list.
		/// </summary>
		private UnitStateVO CreateNewUnit(string unitClass, string skin, int level, int uid, int x, int y, int owner, bool isBuilding)
		{
			UnitStateVO unitState = new UnitStateVO();
			unitState.uid = uid;
			unitState.id = unitClass;
			unitState.skin = skin;
			unitState.x = x;
			unitState.y = y;
			unitState.owner = owner;

			if (owner >= 0 && level < 0)
			{
				Dictionary<string, string> unitClassIdToUnitDataRefs = currentMatchService.currentMatch.settings.playerMatchSettings[owner].unitClassIdToUnitDataRefs;
				string unitDataRef;
				if (!unitClassIdToUnitDataRefs.TryGetValue(unitState.id, out unitDataRef))
				{
					Logger.Error("Can't find unitData for unitClass: " + unitState.id);
					return null;
				}

				unitState.id = unitDataRef;
			}
			else
			{
				unitState.id = unitData.GetUnitVOForClassAndLevel(unitClass, level).id;
			}

			// A temporary model is built only to read the max HP for the starting hp.
			ComponentedUnitModel tempUnit = componentedUnitFactory.CreateComponentedUnit(unitState.id, (int)unitState.uid);
			unitState.hp = tempUnit.unitModel.hpMax;
			unitState.veterancy = 0;
			unitState.isSpecialMode = false;
			unitState.loadedUnits = new List<UnitStateVO>();
			unitState.statusEffects = new List<UnitStatusEffectVO>();
			unitState.componentStates = new List<ComponentState>();

			return unitState;
		}

		private List<LootStateVO> InitLootModels(List<LootGroupVO> lootGroupVos)
		{
			if (lootGroupVos == null)
			{
				return new List<LootStateVO>();
			}

			List<LootStateVO> lootStates = new List<LootStateVO>();
			foreach (LootGroupVO groupVo in lootGroupVos)
			{
				List<LootLocationVO> lootGroups = groupVo.loot_locations;
				// Random.Range with int bounds excludes the max, so any location in the group can
				// be picked. An empty group would throw when indexed.
				int randomIndex = UnityEngine.Random.Range(0, lootGroups.Count);
				LootLocationVO lootVo = lootGroups[randomIndex];
				lootStates.Add(InitLootState(lootVo, lootVo.id, lootVo.uid));
			}
			return lootStates;
		}

		private LootStateVO InitLootState(LootLocationVO lootLocation, string lootId, int lootUid)
		{
			LootVO lootVO = lootData[lootId];

			LootStateVO lootStateVO = new LootStateVO()
			{
				uid = lootUid,
				id = lootVO.id,
				x = lootLocation.x,
				y = lootLocation.y,
				hp = lootVO.loot_hp
			};

			return lootStateVO;
		}
	}
}
