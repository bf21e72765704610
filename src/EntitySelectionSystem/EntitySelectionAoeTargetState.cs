/*
 * Generic state that previews an area-of-effect pattern around a chosen tile and waits for a
 * confirm or cancel action. Subclasses supply the offset pattern, a highlight theme and a rule for
 * which tiles may be the centre. On entry it subscribes to tile and action selection and previews
 * around the selected unit's tile. Each accepted tile redraws AttackAOE highlights at every
 * offset. Cancel sends the enabled machine back to the unselected state, and confirm moves this
 * state's machine to TCompleteState.
 */
using System.Collections.Generic;
using strange.extensions.signal.impl;
using UnityEngine.Events;

namespace RalveZa.EntitySelectionSystem
{
    public abstract class EntitySelectionAoeTargetState<TCompleteState> : State<EntitySelectionBlackboard>
        where TCompleteState : IState<EntitySelectionBlackboard>
    {
        [Inject]
        public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public ShowUnitActionsSignal showActionsSignal { get; set; }

        [Inject]
        public HideUnitActionsSignal hideActionsSignal { get; set; }

        [Inject]
        public UnitActionSelectedSignal actionSelectedSignal { get; set; }
        
        [Inject(NamedInjection.TILE_HIGHLIGHTS_VIEW)]
        public TileHighlightsView tileHighlightsView { get; set; }

        private List<Point2> offsets;

        protected abstract List<Point2> GetTargetOffsets();
        protected abstract GridView.Themes GetHighlightTheme();

        protected abstract bool CanTargetTile(TileModel tile);

        public override void OnEnter(StateTransitionData transitionData)
        {
            base.OnEnter(transitionData);

            // The offsets are read once per entry and reused for every later tile selection.
            offsets = GetTargetOffsets();
            
            data.enabledStateTileSelectedSignal.AddListener(OnTileSelected);
            actionSelectedSignal.AddListener(OnActionSelected);
            // data.selectedUnit must be set on entry, because the first preview is centred on its
            // current tile, subject to CanTargetTile.
            OnTileSelected(data.selectedUnit.currentTile);
        }

        public override void OnExit(StateTransitionData transitionData)
        {
            base.OnExit(transitionData);
            
            data.enabledStateTileSelectedSignal.RemoveListener(OnTileSelected);
            actionSelectedSignal.RemoveListener(OnActionSelected);
        }

        private void OnTileSelected(TileModel selectedTile)
        {
            // A null or untargetable tile returns before HideAllHighlights, so the previous
            // preview stays on screen.
            if (selectedTile == null) return;
           
            if (!CanTargetTile(selectedTile)) return;
            
            tileHighlightsView.HideAllHighlights();
            
            TileModelCollection tilesInAoeRange = 
                currentMatchService.currentMatch.map.grid
                    .GetTilesByOffset(selectedTile.position, offsets);
                
            foreach (TileModel tile in tilesInAoeRange)
            {
                // Each highlight is given the centre position as well as the tile's own position.
                tileHighlightsView.SetHighlight(TileHighlightType.AttackAOE, tile.position, selectedTile.position);
            }
        }

        private void OnActionSelected(IUnitAction action)
        {
            Logger.Debug("AOE Target Action selected : " + action.actionText);

            // The actions are hidden and the highlights cleared before any transition, including
            // for an unexpected action type.
            hideActionsSignal.Dispatch();
            CleanUp();
            if (action is CancelUnitAction)
            {
                // After switching to the unselected state, the source tile is dispatched again so
                // that it is handled as a new selection.
                data.enabledStateMachine.ChangeState<EntitySelectionEnabledUnselectedState>();
                data.enabledStateTileSelectedSignal.Dispatch(data.sourceTile);
            }
            else if(action is ConfirmUnitAction)
            {
                // Confirm changes this state's own machine, not data.enabledStateMachine.
                stateMachine.ChangeState<TCompleteState>();
            }
            else
            {
                Logger.Error("Cannot execute '" + action.GetType().Name + "' in state '" + GetType().Name + "'");
            }
        }

        /// <summary>
        /// OnActionSelected calls this before every transition; overrides can clear more.
        /// </summary>
        protected virtual void CleanUp()
        {
            tileHighlightsView.HideAllHighlights();
        }

        private void OnUndoComplete()
        {
            data.enabledStateMachine.ChangeState<EntitySelectionEnabledUnselectedState>();
        }
    }
}
