/*
 * Acts as the state that is active while the controlling player may select pieces. OnEnter
 * subscribes to input and turn signals, enables the match input group, sends a turn-start signal
 * to every alive unit that has not moved and to every alive building, then announces that
 * selection is enabled. Tile taps, drags, and long taps are relayed to blackboard signals for the
 * inner states, but taps are dropped while the HUD is hidden or selected-state transitions are
 * disallowed. A turn end or the disable signal switches to the disabled state, and OnExit undoes
 * each subscription and the input setting.
 */
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
	public class EntitySelectionEnabledStateMachine : GameStateMachine<EntitySelectionBlackboard>
	{
        /// <summary>
        /// Set from the HUD visibility signal; when true it blocks only tile taps, not drags or
        /// long taps.
        /// </summary>
        private bool hudDisabled = false;

        [Inject]
        public TileSelectedSignal tileSelectedSignal {get; set;}

        [Inject]
        public TileDraggedOntoSignal tileDraggedOntoSignal {get; set;}

        [Inject]
        public PlayerLongTappedTileSignal longTappedTileSignal {get; set;}

		[Inject]
		public IGameObjectService<UnitModel> unitViewService {get; set;}

		[Inject]
		public IGameObjectService<BuildingModel> buildingService {get; set;}
		
		[Inject]
		public PlayerTurnEndedSignal playerTurnEndedSignal {get; set;}

        [Inject]
        public EntitySelectionEnabled entitySelectionEnabled {get; set;}

        [Inject]
        public EntitySelectionDisabled entitySelectionDisabled {get; set;}

        [Inject]
        public SetHudVisibleStateSignal setHudVisibleStateSignal {get; set;}

        [Inject]
        public DisableEntitySelectionSignal disableEntitySelectionSignal {get; set;}

        [Inject]
        public IInputService inputService {get; set;}

        [Inject]
        public SelectedStateManagersBlackboard selectedStateManagersBlackboard { get; set; }

        [Inject]
        public SetEndTurnButtonActiveSignal setEndTurnButtonActiveSignal { get; set; }


        public override void OnEnter(StateTransitionData transitionData)
		{
			base.OnEnter(transitionData);
			tileSelectedSignal.AddListener(OnTileSelected);
			tileDraggedOntoSignal.AddListener(OnTileDraggedOnto);
            longTappedTileSignal.AddListener(OnTileLongTapped);
			playerTurnEndedSignal.AddListener(OnPlayerTurnEnded);
            disableEntitySelectionSignal.AddListener(DisableEntitySelection);
            setHudVisibleStateSignal.AddListener(OnSetHudVisibilityState);
            // The group name must match the one turned off in OnExit.
            inputService.SetInputState(true, "MATCH_INPUT_GROUP");
			SetupUnits();
            entitySelectionEnabled.Dispatch();

            // When the blackboard flag isDravavikDeploy is set, the end turn button is turned off
            // on entry.
            if (selectedStateManagersBlackboard.isDravavikDeploy)
            {
                setEndTurnButtonActiveSignal.Dispatch(false);
            }
        }

        /// <summary>
        /// Passed through unchanged, whatever hudDisabled is.
        /// </summary>
        private void OnTileLongTapped(TileModel tileModel, bool b)
        {
            data.enabledLongTapSignal.Dispatch(tileModel, b);
        }

        private void OnTileDraggedOnto(TileModel tileModel)
        {
            data.enabledStateTileDraggedSignal.Dispatch(tileModel);
        }

        private void SetupUnits()
		{
			// Start of player's turn. Check all units:
			foreach (UnitModel unitModel in data.controllingPlayer.GetAliveUnits())
			{
				// Units that already moved this turn get no turn-start signal.
				if(unitModel.movedThisTurn)
				{
				}
				else
				{
                    // Units with no current tile or no game object are skipped as well.
                    if(unitModel.currentTile == null)
                    {
                        continue;
                    }
					GameObject unitGameObject = unitViewService.GetGameObject(unitModel);

					if (unitGameObject == null)
					{
						continue;
					}

					UnitMediator unitMediator = unitGameObject.GetComponent<UnitMediator>();
					unitMediator.playerTurnStarted.Dispatch();

				}
			}
			
			// Check all buildings:
			foreach (BuildingModel buildingModel in data.controllingPlayer.buildings)
			{
                // Buildings whose associated unit is dead are skipped.
                if (!buildingModel.associatedUnitBuilding.IsAlive())
                {
                    continue;
                }

                GameObject buildingGameObject = buildingService.GetGameObject(buildingModel);
				BuildingMediator buildingMediator = buildingGameObject.GetComponent<BuildingMediator>();
				buildingMediator.playerTurnStarted.Dispatch();
			}
		}

        private void OnSetHudVisibilityState(bool  newState)
        {
            hudDisabled = !newState;
        }

        public override void OnExit(StateTransitionData transitionData)
		{
			base.OnExit(transitionData);
			tileSelectedSignal.RemoveListener(OnTileSelected);
			tileDraggedOntoSignal.RemoveListener(OnTileDraggedOnto);
            longTappedTileSignal.RemoveListener(OnTileLongTapped);
            playerTurnEndedSignal.RemoveListener(OnPlayerTurnEnded);
            setHudVisibleStateSignal.RemoveListener(OnSetHudVisibilityState);
            // Announced on every exit, whether it is caused by a turn end or by the disable
            // signal.
            entitySelectionDisabled.Dispatch();
            disableEntitySelectionSignal.RemoveListener(DisableEntitySelection);
            inputService.SetInputState(false, "MATCH_INPUT_GROUP");
		}

		private void OnTileSelected(TileModel selectedTile)
		{
			if (!hudDisabled && data.isSelectedStateTransitionAllowed)
			{
				data.enabledStateTileSelectedSignal.Dispatch(selectedTile);
			}
		}

		/// <summary>
		/// A turn end is handled the same way as an explicit disable request.
		/// </summary>
		private void OnPlayerTurnEnded(PlayerStateModel playerState)
		{
			DisableEntitySelection();
		}

		private void DisableEntitySelection()
		{
			stateMachine.ChangeState<EntitySelectionDisabledState>();
		}

		public override string ToString()
		{
			return "[EnabledState]";
		}
	}
}
