/*
 * Shared data for the entity-selection states: the injected input and path signals, the enabled
 * sub-state machine, and what is currently selected.
 */
using strange.extensions.signal.impl;

namespace RalveZa.EntitySelectionSystem
{
    public class EntitySelectionBlackboard
    {
        [Inject]
        public PlayerSelectedTileSignal enabledStateTileSelectedSignal { get; set; }
        [Inject]
        public PlayerDraggedOntoTileSignal enabledStateTileDraggedSignal { get; set; }
        [Inject]
        public PlayerLongTappedTileSignal enabledLongTapSignal { get; set; }
        [Inject]
        public UpdateMovementPathSignal updateMovementPathSignal { get; set; }
        [Inject]
        public UpdateMovementConfirmIndicatorSignal updateMovementConfirmIndicatorSignal { get; set; }
        [Inject]
        public ClearMovementPathSignal clearMovementPathSignal { get; set; }
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        public UnitMediator currentlySelectedUnitMediator
        {
            // Returns null when nothing is selected or when the selected piece is not a
            // UnitMediator.
            get { return selectedGamePieceMediator as UnitMediator; }
        }

        public IStateMachine<EntitySelectionBlackboard> enabledStateMachine;
        public PlayerStateModel controllingPlayer;
        public GamePieceMediator selectedGamePieceMediator;
        public UnitModel selectedUnit;
        public BuildingModel selectedBuilding;
        /// <summary>
        /// Starts as true on every new blackboard.
        /// </summary>
        public bool isSelectedStateTransitionAllowed = true;
        
        public TileModel sourceTile
        {
            // The selected unit takes precedence: with both a unit and a building set, the unit's
            // tile is returned; with neither, null.
            get
            {
                if (selectedUnit != null)
                {
                    return selectedUnit.currentTile;
                }

                if (selectedBuilding != null)
                {
                    return selectedBuilding.currentTile;
                }

                return null;
            }
        }
    }
}
