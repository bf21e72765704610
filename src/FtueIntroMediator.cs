using strange.extensions.mediation.impl;

namespace RalveZa
{
    /// <summary>
    /// Runs the intro before the first-time tutorial and hides the back button while it plays.
    /// </summary>
    public class FtueIntroMediator : ListenerMediator
    {
        [Inject]
        public FtueIntroView view { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public StartFtueSignal startFtueSignal { get; set; }

        [Inject]
        public BackButtonVisiblitySignal backButtonVisiblitySignal { get; set; }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            view.onIntroComplete.AddListener(OnIntroCompleted);

            //hack - turn off the back button when doing this stuff
            backButtonVisiblitySignal.Dispatch(false);
        }

        /// <summary>
        /// Clears the shared NUKE_UI flag when the intro goes away so later views are not affected
        /// by it.
        /// </summary>
        private void OnDestroy()
        {
            //we are out of intro at this time, turn off nuked ui state to share the views
            UINavigationController.NUKE_UI = false;   
        }

        private void OnIntroCompleted()
        {
            Logger.Debug("OnIntroCompleted: going into FTUE");

            // Set before dispatching so the tutorial starts in the nuked UI state.
            UINavigationController.NUKE_UI = true;   

            startFtueSignal.Dispatch();
        }

        protected override void OnDisable()
        {
            base.OnDisable();

            // Restores the back button hidden in RegisterListeners.
            backButtonVisiblitySignal.Dispatch(true);
        }
    }
}
