/*
 * Connects a LockedButtonView's click input to its tooltip: every click signal from the view's
 * InputDetectable toggles the tooltip through ToggleTooltip.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class LockedButtonMediator : ListenerMediator
    {
        [Inject]
        public LockedButtonView view
        {
            get;
            set;
        }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            RegisterListener<InputDetectable>((view.input.inputClickSignal), OnLockToggle);
        }

        void OnLockToggle(InputDetectable input)
        {
            view.ToggleTooltip();
        }
    }
}
