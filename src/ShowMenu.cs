/*
 * Shows the menu container when a tile without a unit is selected after the last picked unit
 * belongs to the current match's first player state. Start subscribes to the tile-selection and
 * command-begin signals. The remembered unit lives only in this view and persists across
 * selections.
 */
namespace RalveZa
{
    using strange.extensions.mediation.impl;
    using UnityEngine;

    public class ShowMenu : View
    {
        UnitModel currentlySelectedUnit;

        [Inject]
        public PlayerSelectedTileSignal tileSelected { get; set; }

        [Inject]
        public ExecuteCommandBeginSignal executeCommandBegin { get; set; }
        
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        public GameObject menuItemsContainer;

        protected override void Start()
        {
            base.Start();
            OnExecuteCommand(null);

            tileSelected.AddListener(OnTileSelected);
            executeCommandBegin.AddListener(OnExecuteCommand);
        }

        void OnUnitSelected(UnitModel unit)
        {
            currentlySelectedUnit = unit;
        }

        void OnTileSelected(TileModel tile)
        {
            // A null selection leaves the remembered unit and the menu unchanged.
            if (tile == null)
            {
                return;
            }

            // A tile holding any unit, whoever owns it, replaces the remembered unit; ownership is
            // checked only when a later tile is empty.
            if (tile.unit != null)
            {
                OnUnitSelected(tile.unit);
            }
            else if (currentlySelectedUnit != null && currentlySelectedUnit.owner == currentMatchService.currentMatch.state.playerStates[0])
            {
                menuItemsContainer.SetActive(true);
            }
		}

        void OnExecuteCommand(object command)
        {
        }
    }
}
