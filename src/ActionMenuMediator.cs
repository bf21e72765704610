/*
 * Connects unit-action signals to the ActionMenuView. Show, hide, reposition and highlight signals
 * drive the view, and clicks on menu items are sent on as a selected action. The click listener is
 * attached only while a menu is shown, so clicks are forwarded only between a show and the next
 * hide.
 */
namespace RalveZa
{
    public class ActionMenuMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public UnitActionSelectedSignal actionSelectedSignal { get; set; }

        [Inject]
        public UnitActionListItemClickedSignal unitActionListItemClickedSignal { get; set; }

        [Inject]
        public ShowUnitActionsSignal showUnitActionsSignal { get; set; }

        [Inject]
        public HideUnitActionsSignal hideUnitActionsSignal { get; set; }

        [Inject]
        public RepositionUnitActionsSignal repositionUnitActionsSignal { get; set; }

        [Inject]
        public ActionMenuView view { get; set; }
        
        [Inject]
        public SetHighlightUnitActionSignal setHighlightUnitActionSignal { get; set; }

        /// <summary>
        /// This flag gates both the registration in OnRegister and the removal in OnRemove, so the
        /// two always stay paired. With its initial false value, none of the four menu signals gets
        /// a listener and the menu handlers below never run.
        /// </summary>
        private bool useOnMapActionMenu = false;

        public override void OnRegister()
        {
            base.OnRegister();

            if (useOnMapActionMenu)
            {
                showUnitActionsSignal.AddListener(OnShowUnitActions);
                hideUnitActionsSignal.AddListener(OnHideUnitActions);
                repositionUnitActionsSignal.AddListener(OnReposition);
                setHighlightUnitActionSignal.AddListener(OnHighlightAction);
            }
        }

        public override void OnRemove()
        {
            base.OnRemove();
            if (useOnMapActionMenu)
            {
                showUnitActionsSignal.RemoveListener(OnShowUnitActions);
                hideUnitActionsSignal.RemoveListener(OnHideUnitActions);
                repositionUnitActionsSignal.RemoveListener(OnReposition);
                setHighlightUnitActionSignal.RemoveListener(OnHighlightAction);
            }
        }

        private void OnShowUnitActions(UnitActionCollection unitActionCollection)
        {
            // Removing the listener before adding it leaves exactly one click listener, even when
            // the menu is shown twice without a hide in between.
            unitActionListItemClickedSignal.RemoveListener(OnUnitActionListItemClicked);
            unitActionListItemClickedSignal.AddListener(OnUnitActionListItemClicked);

            StartCoroutine(view.ShowMenu(unitActionCollection));
        }

        private void OnHideUnitActions()
        {
            view.HideMenu();
            // Detaching here stops clicks from being forwarded once the menu is hidden.
            unitActionListItemClickedSignal.RemoveListener(OnUnitActionListItemClicked);
        }

        private void OnUnitActionListItemClicked(IUnitAction actionSelected)
        {
            // Clicks that arrive while this mediator is disabled are dropped instead of being
            // dispatched.
            if (enabled)
            {
                actionSelectedSignal.Dispatch(actionSelected);
            }
        }

        private void OnReposition(Point2 point2)
        {
            view.RepositionMenu(point2);
        }

        private void OnHighlightAction(IUnitAction action, bool highlight)
        {
            view.SetActionMenuItemHighlight(action, highlight);
        }
    }
}
