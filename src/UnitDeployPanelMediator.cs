/*
 * Connects the deploy panel view to game signals and fills one sliding menu with either the units
 * a factory can deploy or the actions of a selected unit. For factory signals, it works out for
 * each buildable class whether the current player can afford it and has not already deployed it
 * from HQ. It then passes the unit list, funds and HQ list to the view's ShowMenu coroutine. For
 * unit action signals, it rebuilds the menu from an action collection one frame after clearing it.
 * Both paths check the view's lock timer, and a show request that arrives during a lock is
 * dropped.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using RalveZa;
using UnityEngine;

namespace RalveZa
{
    public class UnitDeployPanelMediator : Mediator
    {
        /// <summary>
        /// Class ids offered by the last factory shown, in buildUnitClassIds order; cleared and
        /// refilled on each show.
        /// </summary>
        private List<string>                currentUnits = new List<string>();
        /// <summary>
        /// Maps each offered class id to whether the player could deploy it at the moment the menu
        /// was filled; it is computed once per show.
        /// </summary>
        private Dictionary<string, bool>    canBuildUnitLookup = new Dictionary<string, bool>();
        /// <summary>
        /// Decides whether the unit action signals are wired; OnRemove checks the same flag, so the
        /// listeners it removes match those OnRegister added.
        /// </summary>
        private bool                        useAsActionMenu = true;

        [Inject]
        public UnitDeployPanelView          view { get; set; }
        [Inject]
        public ShowFactoryActionsSignal     showFactoryActionsSignal { get; set; }
        [Inject]
        public OpenFactoryActionsViewSignal openFactoryActionsViewSignal { get; set; }
        [Inject]
        public HideFactoryActionsSignal     hideFactoryActionsSignal { get; set; }
        [Inject]
        public ICurrentMatchService         currentMatchService { get; set; }
        [Inject]
        public ShowUnitActionsSignal        showUnitActionsSignal { get; set; }
        [Inject]
        public UnitActionSelectedSignal     actionSelectedSignal { get; set; }
        [Inject]
        public HideUnitActionsSignal        hideUnitActionsSignal { get; set; }
        [Inject]
        public SetHighlightUnitActionSignal setHighlightUnitActionSignal { get; set; }
        [Inject]
        public IBundledTexturesLibrary      bundledTextureLibrary { get; set; }
        
        public override void OnRegister()
		{
			base.OnRegister();
			
			showFactoryActionsSignal.AddListener(OnShowFactoryActions);
			hideFactoryActionsSignal.AddListener(OnHideFactoryActions);
			openFactoryActionsViewSignal.AddListener(OnOpenFactoryActionsView);
			
            if (useAsActionMenu)
            {
                showUnitActionsSignal.AddListener(OnShowUnitActions);
                hideUnitActionsSignal.AddListener(OnHideUnitActions);
                setHighlightUnitActionSignal.AddListener(OnSetHighlightUnitAction);
            }
		}
		
		public override void OnRemove()
		{
			base.OnRemove();

			showFactoryActionsSignal.RemoveListener(OnShowFactoryActions);
			hideFactoryActionsSignal.RemoveListener(OnHideFactoryActions);
			openFactoryActionsViewSignal.RemoveListener(OnOpenFactoryActionsView);

            if (useAsActionMenu)
            {
                showUnitActionsSignal.RemoveListener(OnShowUnitActions);
                hideUnitActionsSignal.RemoveListener(OnHideUnitActions);
                setHighlightUnitActionSignal.RemoveListener(OnSetHighlightUnitAction);
            }
		}

        private void OnClickedOutside()
		{
        	currentUnits.Clear();
            canBuildUnitLookup.Clear();
        	view.Close(true);
		}

        /// <summary>
        /// Closes without clearing the cells, whatever clearOnFinish holds; the cells are replaced
        /// on the next show.
        /// </summary>
        private void OnHideFactoryActions(bool clearOnFinish)
        {
            view.Close(false);
        }

        private void OnOpenFactoryActionsView()
        {
            view.Open();
        }
        
        private void OnShowFactoryActions(List<ComponentedUnitModel> units, DeployComponentModel deployComp)
        {
            // A recent selection locks the menu (see OnUnitSelected), and a factory request inside
            // that window is ignored, not queued.
            if (view.IsPreventedFromChangingState())
            {
                return;
            }

            PlayerStateModel playerState = currentMatchService.currentMatch.state.currentPlayerState;
            
            currentUnits.Clear();
            canBuildUnitLookup.Clear();
            // A class is marked unbuildable if any unit of that class costs more than current
            // funds, or if the class is already in hqDeployedUnits. Example: funds 300 and a
            // matching unit costing 400 gives false.
            foreach(string unitClassId in deployComp.buildUnitClassIds)
            {
                currentUnits.Add(unitClassId);

                bool canBuild = true;
                foreach (ComponentedUnitModel unit in units)
                {
                    if(unit.unitClass==unitClassId)
                    {
                        if (unit.deployCost > playerState.funds)
                        {
                            canBuild = false;
                            break;
                        }
                    }
                }

                if(playerState.hqDeployedUnits.Contains(unitClassId))
                {
                    canBuild = false;
                }

                // Dictionary.Add throws on a repeated key, so a class id listed twice in
                // buildUnitClassIds raises an exception here.
                canBuildUnitLookup.Add(unitClassId, canBuild);
            }

            // ShowMenu runs as a coroutine on this mediator, so its fill finishes after this
            // method returns; the two calls below run in the same frame, right after the clear and
            // before any cell exists.
            StartCoroutine(view.ShowMenu(units, playerState.hqDeployedUnits, playerState.funds, bundledTextureLibrary));
            view.HideEndTurnIfNeeded(units.Count);
            view.DisableScrollingIfNotNeeded(units.Count);
        }

        public void OnUnitSelected(ComponentedUnitModel unit)
		{
		    // Locks the view for a quarter second, so a show or close that arrives right after the
		    // click is ignored.
		    view.PreventMenuFromChangingState(0.25f);
            if (canBuildUnitLookup.ContainsKey(unit.id) && canBuildUnitLookup[unit.id])
            {
            }
		}
		
		#region Unit Action Menu
		private void OnShowUnitActions(UnitActionCollection actions)
        {
	        StartCoroutine(ShowUnitActions(actions));
        }

        /// <summary>
        /// Clears the menu, waits one frame, opens the panel if closed, then adds one cell per
        /// displayed action and lays out the grid.
        /// </summary>
        private IEnumerator ShowUnitActions(UnitActionCollection actions)
        {
            if (view.IsPreventedFromChangingState())
            {
                yield break;
            }
            
            view.ClearMenu();
            yield return null;
            
            //we have to be delayed one frame for ClearMenu to finish. Keeping it sync causes inconsistent result
            if (!view.isOpen)
            {
                view.Open();
            }

            // Counts only the cells actually created, so skipped wait actions do not affect the
            // end-turn and scrolling checks.
            int numActions = 0;
            foreach(IUnitAction action in actions.availableActions)
            {
                if (action is WaitUnitAction)
                {
                    //do not display wait actions
                    continue;
                }
                
                GameObject actionGo = NGUITools.AddChild(view.menuContainer.gameObject, view.actionDetailPrefab);
                UnitActionCellView actionView = actionGo.GetComponent<UnitActionCellView>();

                // Actions that have a component, except unloads, take their data from the
                // ActionComponentModel; all others, including every unload, are filled from the
                // action itself and the texture library.
                if(action.associatedComponent!=null && !(action is UnloadUnitAction))
                {
                    actionView.PopulateActionData((ActionComponentModel)action.associatedComponent);
                }
                else
                {
                      actionView.PopulateActionData(action, bundledTextureLibrary);
                }
                numActions++;

                // Tags the cell with the action identifier text and stores the action, so
                // OnActionSelected and OnSetHighlightUnitAction can map the cell back to it.
                actionView.GetComponent<TriggerIDComponent>().Init(action.actionIdentifier.ToString());
                actionView.associatedUnitAction = action;
                actionView.SetHighlightState(false);
                actionView.inputDetectable.inputClickSignal.AddListener(OnActionSelected);
                
            }
            
            view.menuContainer.Reposition();
            view.scrollView.ResetPosition();
            view.HideEndTurnIfNeeded(numActions);
            view.DisableScrollingIfNotNeeded(numActions);
        }

        /// <summary>
        /// Compares each cell's action by reference; with isHighlighted true only the matching cell
        /// lights up, and with false every cell is unlit.
        /// </summary>
        private void OnSetHighlightUnitAction(IUnitAction action, bool isHighlighted)
        {
            UnitActionCellView[] actionCells = view.menuContainer.GetComponentsInChildren<UnitActionCellView>();
            foreach (UnitActionCellView actionCell in actionCells)
            {
                if (actionCell.associatedUnitAction == action && isHighlighted)
                {
                    actionCell.SetHighlightState(true);
                }
                else
                {
                    actionCell.SetHighlightState(false);
                }
            }
        }

        private void OnHideUnitActions()
        {
            view.Close(false);
        }

        private void OnActionSelected(InputDetectable input)
		{
			UnitActionCellView cell = input.gameObject.GetComponent<UnitActionCellView>();
            // A cell with no stored action dispatches nothing.
            if (cell.associatedUnitAction != null)
            {
                actionSelectedSignal.Dispatch(cell.associatedUnitAction);
            }
		}
        #endregion Unit Action Menu
    }
}
