/*
 * Holds the current menu of unit actions with one callback per action, shows and hides it through
 * signals, and sends a selection back to that action's callback. PushActionsStack saves the whole
 * menu (actions, callbacks, highlighted action) and starts an empty one, so a sub-menu can take
 * its place until PopActionsStack restores it. Init creates the collections, so it must run before
 * AddAction or ShowActionMenu.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.signal.impl;

namespace RalveZa.EntitySelectionSystem
{
	public class ActionMenuManager : MoveOrActionManager
	{
		private IUnitAction currentHighlightedAction;
		private UnitActionCollection actions;
		/// <summary>
		/// Keyed by action instance; adding the same action again replaces its callback.
		/// </summary>
		private Dictionary<IUnitAction, Action<IUnitAction, bool>> callbacks;
		private Stack<ActionStack> actionsStack;

		[Inject]
		public ShowUnitActionsSignal showUnitActionsSignal {get; set;}

		[Inject]
		public HideUnitActionsSignal hideActionsSignal {get; set;}

		[Inject]
		public SetHighlightUnitActionSignal setHighlightUnitActionSignal {get; set;}

		[Inject]
		public UnitActionSelectedSignal actionSelectedSignal {get; set;}

		public override void Init()
		{
			base.Init();
			actions = new UnitActionCollection();
			actionsStack = new Stack<ActionStack>();
			callbacks = new Dictionary<IUnitAction, Action<IUnitAction, bool>>();
		}

		protected override void AddListeners()
		{
			base.AddListeners();
			actionSelectedSignal.AddListener(OnActionSelected);
		}

		public override void CleanUp()
		{
			base.CleanUp();
			HideActionMenu();
		}

		protected override void RemoveListeners()
		{
			base.RemoveListeners();
			actionSelectedSignal.RemoveListener(OnActionSelected);
		}

		public void AddAction(IUnitAction action, Action<IUnitAction, bool> callback)
		{
			actions.AddAction(action);
			callbacks[action] = callback;
		}

		public void ShowActionMenu()
		{
			// An empty collection dispatches nothing, and in deploy mode no cancel entry is added
			// either.
			if (actions.Any())
			{
                // In deploy mode a cancel entry is appended before dispatch; its callback restarts
                // the whole blackboard.
                if (blackboard.isDeployMode)
                {
                    AddAction(new CancelUnitAction(), OnCancelDeployClicked);
                }
				showUnitActionsSignal.Dispatch(actions);
			}
		}

        private void OnCancelDeployClicked(IUnitAction unitAction, bool isActive)
        {
            // CleanUp followed by Init tears down and rebuilds every manager on the blackboard,
            // which drops the current deploy selection.
            blackboard.CleanUp();
            blackboard.Init();
        }

		public void OnActionSelected(IUnitAction action)
		{
			// The bool is true only when the picked action is the same instance as the last
			// highlighted one; an action with no callback makes the dictionary indexer throw.
			callbacks[action](action, (action == currentHighlightedAction));
		}

		public void HideActionMenu()
		{
			hideActionsSignal.Dispatch();
		}

        public void HighlightAction(IUnitAction action)
        {
			// Highlighting the action that is already highlighted dispatches nothing.
			if (currentHighlightedAction != action)
			{
				setHighlightUnitActionSignal.Dispatch(action, true);
				currentHighlightedAction = action;
			}
        }

		public void PushActionsStack()
		{
			// Saves references to the current collections, and fresh ones are assigned afterwards,
			// so later AddAction calls leave the saved menu unchanged.
			actionsStack.Push(new ActionStack(){
				currentHighlightedAction = currentHighlightedAction,
					actions = actions,
					callbacks = callbacks
			});
			actions = new UnitActionCollection();
			callbacks = new Dictionary<IUnitAction, Action<IUnitAction, bool>>();
			HideActionMenu();
		}

		public void PopActionsStack()
		{
			// Must follow an earlier PushActionsStack; Stack.Pop throws on an empty stack.
			HideActionMenu();
			ActionStack actionstack = actionsStack.Pop();
			actions = actionstack.actions;
			callbacks = actionstack.callbacks;
			currentHighlightedAction = actionstack.currentHighlightedAction;
			if (currentHighlightedAction != null)
			{
				HighlightAction(currentHighlightedAction);
			}
			ShowActionMenu();
		}

		/// <summary>
		/// Snapshot of one menu level kept on actionsStack.
		/// </summary>
		private class ActionStack
		{
			public IUnitAction currentHighlightedAction;
			public UnitActionCollection actions;
			public Dictionary<IUnitAction, Action<IUnitAction, bool>> callbacks;
		}
	}
}
