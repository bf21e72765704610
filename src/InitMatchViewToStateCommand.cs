/*
 * Rebuilds the scene objects for the current match state. It first clears the highlights and
 * object services, then counts the units, buildings and loot in the state. Next it starts one
 * creation coroutine per player, neutral building, loot item and tile override, and sends the
 * objective signals. Each unit, building and loot coroutine lowers the shared counter once when
 * its object request finishes. The main coroutine checks that counter every frame and calls
 * Release when it reaches zero. Units and buildings owned by a player are requested only after
 * that player's object has been created.
 */
using System.Collections;

using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Rebuilds every scene object from the match state. It waits until every unit, building and
	/// loot object has been created before releasing.
	/// </summary>
	public class InitMatchViewToStateCommand : MonoBehaviourCommand
	{
		/// <summary>
		/// Shared countdown that the entity coroutines decrement and the wait loop reads. A double
		/// decrement would let Release happen early, and a missed one would keep the wait going
		/// forever.
		/// </summary>
		private int numEntitiesRemaining;

		public InitMatchViewToStateCommand()
		{
		}

		[Inject]
		public IGameObjectService<UnitModel> unitGameObjectService { get; set; }

		[Inject]
		public IGameObjectService<PlayerStateModel> playerStateGameObjectService { get; set; }

		[Inject]
		public IGameObjectService<BuildingModel> buildingGameObjectService { get; set; }

		[Inject]
		public IGameObjectService<TerrainModel> terrainGameObjectService { get; set; }

		[Inject]
		public IGameObjectService<LootModel> lootGameObjectService { get; set; }

		[Inject]
		public IMatchGridService gridService { get; set; }

		[Inject]
		public SetObjectiveScoresVisibilitySignal setObjectiveScoresVisibilitySignal { get; set; }

		[Inject]
		public SetUnitDestroyedCelebrationOnOffSignal setUnitDestroyedCelebrationOnOffSignal { get; set; }

		[Inject]
		public MatchStateInitParams initParams { get; set; }

		[Inject]
		public SetObjectiveScoreSignal setObjectiveScoreSignal { get; set; }

		protected override IEnumerator ExecuteCoroutine()
		{
			// The service clears are started but not awaited, because this coroutine ends at once.
			yield return StartCoroutine(CleanupGameObjectServices());

			// The count is taken before creation starts. Each unit, building and loot coroutine
			// lowers it once, so any path that skips its decrement leaves the loop waiting
			// forever.
			numEntitiesRemaining = GetNumberOfEntitiesToInitialize(initParams.match.state);
			CreateAllEntities(initParams.match.state);
			// Runs while creation is still pending. It reads only match settings and player state
			// models, never the created objects, so it does not need to wait.
			SetupObjectives();

			// Polls once per frame. The counted coroutines run in parallel, so they can finish in
			// any order.
			while (numEntitiesRemaining > 0)
			{
				yield return null;
			}

			// Runs once every counted entity has reported. Tile override objects and player
			// highlight work are not counted and may still be in progress.
			Release();
		}

		private IEnumerator CleanupGameObjectServices()
		{
			// Removes highlights left by a previous state, since CreatePlayer paints the tiles
			// again for the restored state.
			GridView.Instance.ClearHighlights(true);
			StartCoroutine(playerStateGameObjectService.Clear());
			StartCoroutine(unitGameObjectService.Clear());
			StartCoroutine(lootGameObjectService.Clear());
			StartCoroutine(buildingGameObjectService.Clear());
			StartCoroutine(terrainGameObjectService.Clear());
			yield break;
		}

		/// <summary>
		/// Must match CreateAllEntities one for one. Example: two players with 3 units and 1
		/// building each, plus 2 neutral buildings and 4 loot, gives 6 + 2 + 2 + 4 = 14.
		/// </summary>
		private int GetNumberOfEntitiesToInitialize(MatchStateModel matchState)
		{
			int unitCount = 0;
			int buildingCount = 0;
			int lootCount = 0;
			foreach (PlayerStateModel playerState in matchState.playerStates)
			{
				unitCount += playerState.units.Count;
				buildingCount += playerState.buildings.Count;
			}

			buildingCount += matchState.neutralBuildings.Count;
			lootCount += matchState.loot.Count;
			return unitCount + buildingCount + lootCount;
		}

		/// <summary>
		/// Player coroutines create their own units and buildings. Neutral buildings are started
		/// here directly and pass -1 as the player index.
		/// </summary>
		private void CreateAllEntities(MatchStateModel matchState)
		{
			for (int i = 0; i < matchState.playerStates.Count; i++)
			{
				PlayerStateModel playerState = matchState.playerStates[i];
				StartCoroutine(CreatePlayer(playerState, i));
			}

			foreach (BuildingModel building in matchState.neutralBuildings)
			{
				StartCoroutine(CreateBuilding(building, -1));
			}

			foreach (LootModel loot in matchState.loot)
			{
				StartCoroutine(CreateLoot(loot));
			}

			foreach (TerrainModel tileOverride in matchState.tileOverrides)
			{
				// Tile override objects are not counted, so the wait loop does not wait for them.
				StartCoroutine(terrainGameObjectService.CreateNewGameObject(new CreateGameObjectRequest<TerrainModel>(tileOverride, true, true)));
			}
		}

		private IEnumerator CreateLoot(LootModel loot)
		{
			CreateGameObjectRequest<LootModel> lootRequest = new CreateGameObjectRequest<LootModel>(loot, true, false);
			lootRequest.initialPosition = gridService.TileToWorld(loot.currentTile.position, MatchGridLayer.Loot);
			yield return StartCoroutine(lootGameObjectService.CreateNewGameObject(lootRequest));
			// The count drops as soon as the object request returns. The idle animation started
			// below keeps running after the command releases.
			numEntitiesRemaining--;

			LootPickupView lootView = lootRequest.createdGameObject.GetComponent<LootPickupView>();
			StartCoroutine(lootView.PlayIdleAnimationCoroutine());
		}

		private IEnumerator CreateBuilding(BuildingModel building, int playerIndex)
		{
			CreateGameObjectRequest<BuildingModel> buildingRequest = new CreateGameObjectRequest<BuildingModel>(building, true, false);
			yield return StartCoroutine(buildingGameObjectService.CreateNewGameObject(buildingRequest));
			// Decremented before the null check, so a failed creation still lets the wait finish.
			numEntitiesRemaining--;

			GameObject buildingGameObject = buildingRequest.createdGameObject;
			if (buildingGameObject == null)
			{
				Logger.Error(string.Format("Could not created {0} @{1}", building.id, building.currentTile.position));
				yield break;
			}

			// Buildings whose unit is dead keep their object but are hidden.
			if (!building.associatedUnitBuilding.IsAlive())
			{
				GameObjectUtil.DisableAllRenderers(buildingGameObject);
			}
			else
			{
				GameObjectUtil.EnableAllRenderers(buildingGameObject);
			}
		}

		private IEnumerator CreateUnit(UnitModel unit, int playerIndex)
		{
			// Units without a tile get no object but still count down.
			if (unit.currentTile != null)
			{
				CreateGameObjectRequest<UnitModel> unitRequest = new CreateGameObjectRequest<UnitModel>(unit, true, false);
				yield return StartCoroutine(unitGameObjectService.CreateNewGameObject(unitRequest));

				GameObject unitBaseGO = unitRequest.createdGameObject;
				if (unitBaseGO == null)
				{
					// A failed unit creation still counts down. It then skips the facing and
					// occupancy setup, which needs the components.
					numEntitiesRemaining--;
					yield break;
				}
				UnitMediator unitMediator = unitBaseGO.GetComponent<UnitMediator>();
				unitMediator.FaceTeamDirection();
				UnitView unitView = unitBaseGO.GetComponent<UnitView>();
				unitView.unitIndicator.RefreshOccupancyIndicator();
			}

			numEntitiesRemaining--;
		}

		private IEnumerator CreatePlayer(PlayerStateModel playerState, int playerIndex)
		{
			CreateGameObjectRequest<PlayerStateModel> request = new CreateGameObjectRequest<PlayerStateModel>(playerState, true, false);
			// Waits for the player's object before requesting its units and buildings. Those
			// entities therefore cannot finish, and the count cannot reach zero, until this step
			// is done.
			yield return StartCoroutine(playerStateGameObjectService.CreateNewGameObject(request));

			for (int i = 0; i < playerState.units.Count; i++)
			{
				UnitModel unit = playerState.units[i];
				StartCoroutine(CreateUnit(unit, playerIndex));
			}

			for (int i = 0; i < playerState.buildings.Count; i++)
			{
				BuildingModel building = playerState.buildings[i];
				StartCoroutine(CreateBuilding(building, playerIndex));
			}

			for (int i = 0; i < playerState.paintedTiles.Count; i++)
			{
				TileModel tile = playerState.paintedTiles[i];
				// Painted tiles are tinted with the owning team's colour.
				GridView.Instance.HackySparkEditorOnlySetHighlight(tile.uid, playerState.team.color);
			}
		}

		private void SetupObjectives()
		{
			// Objective score visibility and the unit-destroyed celebration both follow the
			// pointsScoring setting. Per-player scores are sent only when that setting is on.
			setObjectiveScoresVisibilitySignal.Dispatch(initParams.match.settings.pointsScoring);
			setUnitDestroyedCelebrationOnOffSignal.Dispatch(initParams.match.settings.pointsScoring);

			if (initParams.match.settings.pointsScoring)
			{
				foreach (PlayerStateModel playerState in initParams.match.state.playerStates)
				{
					// The player's position in the state list is passed as the player index for
					// the score signal.
					int playerIndex = initParams.match.state.playerStates.IndexOf(playerState);
					setObjectiveScoreSignal.Dispatch(playerIndex, playerState.objectivesBonusPoints, false);
				}
			}
		}
	}
}
