/*
 * Refreshes unit and building views at the start of a turn for each player state in the match. On
 * the local player's turn, units that already moved switch to the finished state and the rest get
 * the turn-started signal; on other turns, units switch to the waiting state unless they are
 * already in it. Buildings signal a turn start only for the local player's own buildings, and each
 * processed view has its player color updated.
 */
using UnityEngine;

namespace RalveZa
{
	public class SetupEntitiesCommand : MonoBehaviourCommand
	{
		public SetupEntitiesCommand()
		{
		}

		[Inject]
		public IGameObjectService<BuildingModel> buildingService { get; set; }

		[Inject]
		public IMatchPlayers matchPlayers { get; set; }

		[Inject]
		public IGameObjectService<UnitModel> unitViewService { get; set; }
		
		[Inject]
		public StartNewTurnSignalParams startNewTurnSignalParams { get; set; }

		[Inject]
		public IPlayerColorService playerColorService { get; set; }

		public override void Execute()
		{
			foreach (var playerState in startNewTurnSignalParams.match.state.playerStates)
			{
				foreach (var unit in playerState.GetAliveUnits())
				{
					// Units with no tile or no game object are skipped, so they get neither a
					// state change nor a color update.
					if (unit.currentTile == null)
					{
						continue;
					}
					
					GameObject unitBaseGO = unitViewService.GetGameObject(unit);
					if (unitBaseGO == null)
					{
						continue;
					}
					
					UnitMediator unitMediator = unitBaseGO.GetComponent<UnitMediator>();

					if (matchPlayers.localPlayer == matchPlayers.currentPlayer)
					{
						if (unit.movedThisTurn)
						{
							unitMediator.unitStateMachine.ChangeState<UnitFinishedTurnState>();
						}
						else
						{
							unitMediator.playerTurnStarted.Dispatch();
						}
					}
					else if (!unitMediator.unitStateMachine.currentState.Equals<UnitWaitingTurnStartState>())
					{
						unitMediator.unitStateMachine.ChangeState<UnitWaitingTurnStartState>();
					}

					playerColorService.UpdatePlayerColor(unitMediator.view);
				}

				foreach (var building in playerState.buildings)
				{
					if (!building.associatedUnitBuilding.IsAlive())
					{
						continue;
					}
					
					GameObject buildingGo = buildingService.GetGameObject(building);
					BuildingMediator buildingMediator = buildingGo.GetComponent<BuildingMediator>();
					if (matchPlayers.localPlayer == playerState)
					{
						buildingMediator.playerTurnStarted.Dispatch();
					}

					playerColorService.UpdatePlayerColor(buildingMediator.view);
				}
			}
		}
	}
}
