/*
 * Forwards clicks on the action button by dispatching the view's action through the injected
 * item-clicked signal. Start caches the view's action, so the view's Init must have run before
 * Start. OnRemove detaches the click listener.
 */
using strange.extensions.mediation.impl;
using RalveZa;
using UnityEngine;

namespace RalveZa {
    public class ExecuteUnitActionComponentMediator : Mediator
    {
        [Inject]
        public UnitActionListItemClickedSignal actionSelectedSignal { get; set; }

        [Inject]
        public ExecuteUnitActionComponent view { get; set; }

        private IUnitAction associatedAction;

        public void Start()
        {
            // An InputDetectable must be on the same GameObject. Otherwise GetComponent returns
            // null and the listener call throws.
            InputDetectable clickInput = GetComponent<InputDetectable>();
            clickInput.inputClickSignal.AddListener(ExecuteAction);

            associatedAction = view.associatedAction;

        }

        public override void OnRemove()
        {
            base.OnRemove();

            InputDetectable clickInput = GetComponent<InputDetectable>();
            clickInput.inputClickSignal.RemoveListener(ExecuteAction);

        }

        private void ExecuteAction(InputDetectable input)
        {
            actionSelectedSignal.Dispatch(associatedAction);
        }
    }
}
