/*
 * Turns a click on the more-info button into UnitMoreInfoButtonClickedSignal carrying the button's
 * skinId. The id is read at click time, so the value from the last Init is the one sent.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitMoreInfoButtonMediator : ListenerMediator
    {
        [Inject]
        public UnitMoreInfoButtonView view { get; set; }

        [Inject]
        public UnitMoreInfoButtonClickedSignal unitMoreInfoButtonClickedSignal { get; set; }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            this.RegisterListener(view.inputDetectable.inputClickSignal, OnMoreInfo);
        }

        void OnMoreInfo(InputDetectable input)
        {
            // Sends null if the view's Init was never called.
            unitMoreInfoButtonClickedSignal.Dispatch(view.skinId);
        }
    }
}
