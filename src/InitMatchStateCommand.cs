/*
 * Rebuilds the runtime match state from a MatchStateVO. It clears the old state and every model
 * factory, copies the scalar fields and counters, and then builds tiles, base terrain, players,
 * buildings, units, loot and tile overrides, in that order. The grid has to exist before terrain
 * is placed and before players look up their painted tiles by uid.
 */
using System;

using strange.extensions.command.impl;
using strange.extensions.signal.impl;

namespace RalveZa
{
	public class InitMatchStateCommand : Command
	{
		[Inject]
		public IVersionedKeyedGameDataProvider<TerrainVO> terrainData { get; set; }

		[Inject]
		public ITerrainModelFactory terrainModelFactory { get; set; }

		[Inject]
		public IBuildingModelFactory buildingModelFactory { get; set; }

		[Inject]
		public IUnitModelFactory unitModelFactory { get; set; }

		[Inject]
		public ILootModelFactory lootModelFactory { get; set; }

		[Inject]
		public MatchStateInitParams initParams { get; set; }

		[Inject]
		public IComponentEffectFactory componentEffectFactory { get; set; }

		public override void Execute()
		{
			MatchModel match = initParams.match;
			MatchStateModel matchState = match.state;
			MatchStateVO matchStateVO = initParams.matchStateVo;

			// Cleanup comes first so that nothing from an earlier load survives next to the new
			// models; it empties the player states, neutral buildings, overrides and loot, and
			// resets all four model factories.
			Cleanup(matchState);
			
			InitMatchState(matchState, match, matchStateVO);
		}
		
		private void InitMatchState(MatchStateModel matchState, MatchModel match, MatchStateVO matchStateVO)
		{
			matchState.currentTurn = matchStateVO.currentTurn;
			// Only the current player index is set here; the player state entries are added later
			// by InitPlayerModels.
			matchState.playerStates.Init(matchStateVO.currentPlayerIndex);
			matchState.nextBuildingUid = matchStateVO.nextBuildingUid;
			matchState.nextUnitUid = matchStateVO.nextUnitUid;
			matchState.nextLootUid = matchStateVO.nextLootUid;
			matchState.message = matchStateVO.message;
			matchState.DEBUG_DEPLOY_STYLE = matchStateVO.DEBUG_DEPLOY_STYLE;
			matchState.winnerId = matchStateVO.winnerId;
			matchState.isSurrender = matchStateVO.isSurrender;
			
			// These calls are order-dependent.
			InitTileModels(match.map);
			InitTerrainModels(match.map);
			matchState.nextTerrainUid = matchStateVO.nextTerrainUid;
			
			InitPlayerModels(match, matchStateVO);
			InitBuildingModels(matchStateVO);
			InitUnitModels(matchStateVO);
			InitLootModels(matchStateVO);
			InitTileOverrides(matchState, matchStateVO);
		}

		private void InitTileOverrides(MatchStateModel matchState, MatchStateVO matchStateVO)
		{
			// Unlike base terrain, each override model is kept in matchState.tileOverrides, and
			// overrides are built last, after the base terrain.
			for (int i = 0; i < matchStateVO.tileOverrides.Count; i++)
			{
				TerrainStateVO tileOverrideVo = matchStateVO.tileOverrides[i];
				TerrainModel tileOverride = terrainModelFactory.CreateTerrainModel(tileOverrideVo);
				matchState.tileOverrides.Add(tileOverride);
			}
		}
		
		private void InitLootModels(MatchStateVO matchStateVO)
		{
			for (int i = 0; i < matchStateVO.lootStates.Count; ++i)
			{
				LootStateVO lootStateVO = matchStateVO.lootStates[i];
				lootModelFactory.CreateLootModel(lootStateVO);
			}
		}

		private void InitUnitModels(MatchStateVO matchStateVO)
		{
			for (int i = 0; i < matchStateVO.unitStates.Count; i++)
			{
				UnitStateVO unitStateVO = matchStateVO.unitStates[i];
				if (unitStateVO.x == -1)
				{
					// This unit is loaded into a transport. We do not create it.
					continue;
				}
				
				// The status effects walked below are read from the created model, so they come
				// from the unit state VO through the factory.
				UnitModel unitModel = unitModelFactory.CreateUnitModel(unitStateVO);

				foreach (UnitStatusEffectModel effectModel in unitModel.statusEffects)
				{
					// By default state status effects will reapply to a unit in its initial state,
					// this could cause some logic to be applied twice if they handle it (ie changing range).
					// This way we only initially reapply the status effect if it did not modify the vo it passes in.
					IComponentEffectModel effectEntity = componentEffectFactory.GetEffect(effectModel.effectId);
					// Reapplies only effects that did not already write their change into
					// the saved unit data, so such a change is not applied twice.
					if (!effectEntity.statusEffectChangesSerializedUnitData)
					{
						effectEntity.ApplyEffect(unitModel, effectModel, true);
					}
				}
			}
		}

		private void InitBuildingModels(MatchStateVO matchStateVO)
		{
			for (int i = 0; i < matchStateVO.buildingStates.Count; i++)
			{
				TerrainStateVO buildingStateVO = matchStateVO.buildingStates[i];
				buildingModelFactory.CreateBuildingModel(buildingStateVO);
			}
		}

		/// <summary>
		/// Player i pairs the i-th state VO with players.GetPlayer(i) and with the i-th player
		/// settings when there are enough of them, otherwise null. Painted tile uids are resolved
		/// against the grid, so InitTileModels must already have run.
		/// </summary>
		private static void InitPlayerModels(MatchModel match, MatchStateVO matchStateVO)
		{
			for (int i = 0; i < matchStateVO.playerStates.Count; i++)
			{
				PlayerStateVO playerStateVO = matchStateVO.playerStates[i];
				PlayerMatchSettingsModel playerSettingsModel = null;
				if (match.settings != null && match.settings.playerMatchSettings.Count > i)
				{
					playerSettingsModel = match.settings.playerMatchSettings[i];
				}

				PlayerModel player = match.players.GetPlayer(i);
				PlayerStateModel playerStateModel = new PlayerStateModel(player.id, playerStateVO, playerSettingsModel);
				playerStateModel.paintedTiles = playerStateVO.paintedTileIds.ConvertAll(uid => match.map.grid.GetTileByUid((int)uid));
				match.state.playerStates.Add(playerStateModel);
			}
		}

		/// <summary>
		/// Tile uids are row-major, uid = y * width + x, so on a 10-wide map tile (3, 2) gets uid
		/// 23; painted tiles are looked up by these uids.
		/// </summary>
		void InitTileModels(MapModel map)
		{
			// Clearing first means a second run on the same grid does not add duplicate tiles.
			map.grid.Clear();

			for (int y = 0; y < map.height; y++)
			{
				for (int x = 0; x < map.width; x++)
				{
					int uid = y * map.width + x;
					TileModel tileModel = new TileModel(uid, x, y);
					map.grid.AddTile(tileModel);
				}
			}
		}

		void InitTerrainModels(MapModel map)
		{
			// One terrain location is expected per grid cell, for example 100 for a 10x10 grid;
			// any other count logs an error, fails the command and creates no terrain.
			int terrainTileCount = map.grid.gridWidth * map.grid.gridHeight;
			if (map.vo.terrain_locations.Count != terrainTileCount)
			{
				Logger.Error(string.Format("InitMapCommand: Expecting {0} tiles ({1}x{2}) but got {3}", terrainTileCount, map.grid.gridWidth, map.grid.gridHeight, map.vo.terrain_locations.Count));
				Fail();
				return;
			}

			for (int i = 0; i < map.vo.terrain_locations.Count; i++)
			{
				TerrainLocationVO terrainLocationVO = map.vo.terrain_locations[i];
				TerrainStateVO terrainStateVO = terrainLocationVO.ToStateVO();
				TerrainVO terrainVO = terrainData[terrainStateVO.id];
				// Building cells get no terrain model here; buildings come from the building
				// states in InitBuildingModels.
				if (!terrainVO.isABuilding)
				{
					terrainModelFactory.CreateTerrainModel(terrainStateVO.id, terrainStateVO.x, terrainStateVO.y);
				}
			}
		}

		private void Cleanup(MatchStateModel matchState)
		{
			matchState.playerStates.Clear();
			matchState.neutralBuildings.Clear();
			matchState.tileOverrides.Clear();
			matchState.loot.Clear();
			buildingModelFactory.CleanUp();
			unitModelFactory.CleanUp();
			lootModelFactory.CleanUp();
			terrainModelFactory.CleanUp();
		}
	}
}
