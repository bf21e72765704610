/*
 * Handles the idle state with nothing selected. On entry it tells the previously selected piece it
 * was unselected, listens for relayed tile taps, and, if the controlling player has a building
 * with id "hq" but no selected CEO unit id, selects that building's tile at once. A tap clears the
 * selection, finds the building or unit on the tile, checks that the piece's own state allows
 * selection and that a building is owned by the controlling player, and then stores the piece and
 * switches to the selected state.
 */
using UnityEngine;

namespace RalveZa.EntitySelectionSystem
{
    public class EntitySelectionEnabledUnselectedState : State<EntitySelectionBlackboard>
    {
        [Inject]
        public IGameObjectService<UnitModel> unitViewService { get; set; }

        [Inject]
        public IGameObjectService<BuildingModel> buildingService { get; set; }

        private bool isDravavikDeploy = false;

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);
            // Reset on each entry so that only the forced hq selection below sets it.
            isDravavikDeploy = false;

            if (data.selectedGamePieceMediator != null)
            {
                data.selectedGamePieceMediator.unitUnselected.Dispatch();
            }

            data.enabledStateTileSelectedSignal.AddListener(OnTileSelected);

            BuildingModel ceoTent = data.controllingPlayer.buildings.Find(building => building.id == "hq");
			bool isCeoSelected = data.controllingPlayer.selectedCeoUnitID != null;
			// The forced selection sets the flag first, so OnTileSelected skips its
			// isSelectedStateTransitionAllowed check.
			if (ceoTent != null && !isCeoSelected)
            {
                isDravavikDeploy = true;
                OnTileSelected(ceoTent.currentTile);
            }
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            data.enabledStateTileSelectedSignal.RemoveListener(OnTileSelected);
        }

        private void OnTileSelected(TileModel selectedTile)
        {
            // Cleared first, so a tap that selects nothing leaves the blackboard with no
            // selection.
            data.selectedUnit = null;
            data.selectedBuilding = null;
            data.selectedGamePieceMediator = null;

			if (selectedTile == null)
			{
				return;
			}

            if (!isDravavikDeploy && !data.isSelectedStateTransitionAllowed)
            {
                return;
            }

			GamePieceMediator mediator = null;
			BuildingModel buildingModel = null;
			UnitModel unitModel = null;
			// The building wins when the tile has no unit or its unit is itself a building; a
			// non-building unit standing on a building tile is selected instead.
			if (selectedTile.terrain is BuildingModel && (selectedTile.unit == null || selectedTile.unit.isBuilding))
			{
				buildingModel = (BuildingModel)selectedTile.terrain;
				GameObject buildingGameObject = buildingService.GetGameObject(buildingModel);
				if (buildingGameObject != null)
				{
					mediator = buildingGameObject.GetComponent<BuildingMediator>();
				}
			}
			else if (selectedTile.unit != null && !selectedTile.unit.isBuilding)
			{
				unitModel = selectedTile.unit;
				GameObject unitGameObject = unitViewService.GetGameObject(unitModel);
				if (unitGameObject != null)
				{
					mediator = unitGameObject.GetComponent<UnitMediator>();
				}
			}

			if (mediator != null)
			{
				// check if the unit can be selected
				IState gamePieceState = mediator.unitStateMachine.currentState;
				// Only pieces whose own state machine is in one of these three states can be
				// selected.
				bool canBeSelected = gamePieceState is UnitUnselectedState || gamePieceState is UnitBeingDeployedState || gamePieceState is UnitFinishedTurnState;
				if (canBeSelected)
				{
					// Units of any owner can be selected, but buildings only when owned by the
					// controlling player: tapping an enemy unit enters the selected state, while
					// tapping an enemy building does nothing.
					if (buildingModel == null || buildingModel.owner == data.controllingPlayer)
                    {
                        data.selectedUnit = unitModel;
                        data.selectedBuilding = buildingModel;
                        data.selectedGamePieceMediator = mediator;
                        stateMachine.ChangeState<EntitySelectionEnabledSelectedState>();
                    }
				}
			}
		}
	}
}
