using System;
using System.Collections.Generic;
using strange.extensions.signal.impl;

namespace RalveZa.EntitySelectionSystem
{
    /// <summary>
    /// Runs per-tile click callbacks. Handlers can be swapped for whole modes with the stack, and
    /// changes asked for during a callback wait until it ends.
    /// </summary>
    public class TileClickManager : MoveOrActionManager
    {
        [Inject]
		public ClickedOutsidePlayAreaSignal clickedOutsidePlayAreaSignal { get; set; }
        
        [Inject]
        public PlayerSelectedTileSignal enabledStateTileSelectedSignal { get; set; }

        //if true,  this instance will decide to unselect whenever an unpreviewable tile is clicked
        //turn this off if you have more than one filter attached to a tile's callbacks
        public bool unselectWhenUnfilteredTileClicked;

        public Signal<TileModel> tileClickedSignal = new Signal<TileModel>();

        /// <summary>
        /// Push saves the current handler set and starts an empty one; Pop brings the saved set
        /// back. The two calls must be paired, since Pop on an empty stack throws.
        /// </summary>
        private Stack<Dictionary<TileModel, List<Action<TileModel>>>> tileListenersStack;
        private Dictionary<TileModel, List<Action<TileModel>>> tileListeners;

        private List<RequestTuple> removeListenerRequestQueue;
        private List<RequestTuple> addListenerRequestQueue;

        private bool executingCallbacks;

        public override void Init()
        {
            base.Init();

            ClearTileListeners();
        }

        protected override void AddListeners()
        {
            base.AddListeners();
            
            clickedOutsidePlayAreaSignal.AddListener(ClickedOutsidePlayerArea);
            enabledStateTileSelectedSignal.AddListener(OnTileClicked);
        }

        public override void CleanUp()
        {
            base.CleanUp();
            ClearTileListeners();

            tileClickedSignal = new Signal<TileModel>();
        }

        protected override void RemoveListeners()
        {
            base.RemoveListeners();
            
            clickedOutsidePlayAreaSignal.RemoveListener(ClickedOutsidePlayerArea);
            enabledStateTileSelectedSignal.RemoveListener(OnTileClicked);
        }

        #region API

        public void ClearTileListeners()
        {
            removeListenerRequestQueue = new List<RequestTuple>();
            addListenerRequestQueue = new List<RequestTuple>();

            // The default is back on after each clear, so a tile with no handler cancels the
            // selection again.
            unselectWhenUnfilteredTileClicked = true;

            executingCallbacks = false;

            tileListenersStack = new Stack<Dictionary<TileModel, List<Action<TileModel>>>>();
            tileListeners = new Dictionary<TileModel, List<Action<TileModel>>>();
        }

        public void PushTileListenersToStack()
        {
            tileListenersStack.Push(tileListeners);
            tileListeners = new Dictionary<TileModel, List<Action<TileModel>>>();
        }

        public void PopTileListenersStack()
        {
            tileListeners = tileListenersStack.Pop();
        }

        /// <summary>
        /// callbacks cannot accept any outside parameters. 
        /// Pass any parameters through a lambda function when calling AddTileListener, 
        /// and when it fires back (if ever), that lambda will fire exactly like that.
        /// </summary>
        public void AddTileListener(IEnumerable<TileModel> tiles, Action<TileModel> callback)
        {
            foreach (var tile in tiles)
            {
                addListenerRequestQueue.Add(new RequestTuple() {tile = tile, callback = callback});
            }

            if (!executingCallbacks)
                FulfillListenerRequests();
        }

        public void AddTileListener(TileModel tile, Action<TileModel> callback)
        {
            addListenerRequestQueue.Add(new RequestTuple {tile = tile, callback = callback});

            if (!executingCallbacks)
                FulfillListenerRequests();
        }

        public void RemoveTileListener(IEnumerable<TileModel> tiles, Action<TileModel> callback)
        {
            foreach (var tile in tiles)
            {
                removeListenerRequestQueue.Add(new RequestTuple() {tile = tile, callback = callback});
            }

            if (!executingCallbacks)
                FulfillListenerRequests();
        }

        public void RemoveTileListener(TileModel tile, Action<TileModel> callback)
        {
            removeListenerRequestQueue.Add(new RequestTuple {tile = tile, callback = callback});

            if (!executingCallbacks)
                FulfillListenerRequests();
        }

        public void OnTileClicked(TileModel tileModel)
        {
            if (tileModel == null)
                return;

            tileClickedSignal.Dispatch(tileModel);
            // Callbacks may add or remove handlers; those requests wait in the queues until the
            // loop ends.
            if (tileListeners.ContainsKey(tileModel) && tileListeners[tileModel].Count > 0)
            {
                executingCallbacks = true;
                foreach (var callback in tileListeners[tileModel])
                {
                    callback.Invoke(tileModel);
                }

                executingCallbacks = false;
                FulfillListenerRequests();
            }
            else if (unselectWhenUnfilteredTileClicked && !blackboard.dragCurrentlyActive && !blackboard.isDravavikDeploy)
            {
                //reselect another unit if clicked on
                blackboard.stateMachine.ChangeState<EntitySelectionEnabledUnselectedState>();
                //the Unit or Building Enabled state will pick up this signal
                if (tileModel.unit != null || tileModel.terrain is BuildingModel)
                    enabledStateTileSelectedSignal.Dispatch(tileModel);
            }
        }

        #endregion

        #region Utility

        //the tile dictionary cannot be changed while its callbacks are running
        //Workflow: store stuff in a queue, execute the queue once no callbacks are running, clear the queue. 
        private void FulfillListenerRequests()
        {
            // Adds are applied before removes, so when both are queued together for the same tile
            // and callback, the callback ends up removed.
            foreach (var tuple in addListenerRequestQueue)
            {
                if (!tileListeners.ContainsKey(tuple.tile))
                {
                    tileListeners[tuple.tile] = new List<Action<TileModel>>();
                }

                tileListeners[tuple.tile].Add(tuple.callback);
            }

            addListenerRequestQueue.Clear();

            foreach (var tuple in removeListenerRequestQueue)
            {
                if (tileListeners.ContainsKey(tuple.tile))
                {
                    // Remove drops one copy only; a callback added twice must be removed twice.
                    if (!tileListeners[tuple.tile].Remove(tuple.callback))
                    {
                        Logger.Warn("Could not remove filter for tile " + tuple.tile + " to " + tuple.callback);
                    }
                }
            }

            removeListenerRequestQueue.Clear();
        }

        // handler for a signal passed by the arrow visual controller when the player touches outside of the valid
        // area. This just cancels the move selection and returns the player
        // to the unit enabled state.
        private void ClickedOutsidePlayerArea()
        {
            blackboard.stateMachine.ChangeState<EntitySelectionEnabledUnselectedState>();
        }

        private class RequestTuple
        {
            public TileModel tile;
            public Action<TileModel> callback;
        }
        #endregion
    }
}
