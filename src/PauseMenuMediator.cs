using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    /// <summary>
    /// Mediator to handle all logic to display the in-match pause menu
    /// </summary>
    public class PauseMenuMediator : ListenerMediator
    {
        [Inject]
        public PauseMenuView view { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

        [Inject]
        public GoToHQMenuSignal goToHQMenuSignal { get; set; }

        [Inject]
        public SetPauseButtonVisibilitySignal setPauseButtonVisibilitySignal { get; set; }

        [Inject]
        public DismissPauseMenuSignal dismissPauseMenuSignal { get; set; }

        [Inject]
        public TogglePauseMenuSignal togglePauseMenuSignal { get; set; }

        [Inject]
        public HideChatWindowSignal hideChatWindowSignal { get; set; }

        [Inject]
        public IMessageService messageService { get; set; }

        [Inject]
        public RestartTurnSignal restartTurnSignal { get; set; }

        /// <summary>
        /// override to register listeners (events that can't be managed by bindings)
        /// </summary>
        protected override void RegisterListeners()
        {
            base.RegisterListeners();

            RegisterListener(view.pauseInputDetectable.inputClickSignal, OnToggleMenu);
            RegisterListener(view.darkPlaneInputDetectable.inputClickSignal, OnCloseMenu);
            RegisterListener(view.hqInputDetectable.inputClickSignal, OnGotoHQ);
            RegisterListener(view.resumeInputDetectable.inputClickSignal, OnDismissPauseMenuInput);
            RegisterListener(view.turnRestartInputDetectable.inputClickSignal, OnTurnRestart);
            RegisterListener(view.graphicsSettingsInputDetectable.inputClickSignal, OnGraphicsSettings);
            RegisterListener(setPauseButtonVisibilitySignal, OnSetPauseButtonVisibility);
            RegisterListener(dismissPauseMenuSignal, OnDismissPauseMenu);
            RegisterListener(togglePauseMenuSignal, OnToggleMenu);
        }

        /// <summary>
        /// Handle things that have to happen after config data is set up
        /// </summary>
        protected override void OnConfigReady()
        {
            base.OnConfigReady();
            // In the first-time flow the pause button stays hidden, and the visibility signal is
            // ignored too.
            if (Ftue.isFtueFlow)
            {
                view.pauseInputDetectable.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Toggle the pause button display
        /// </summary>
        /// <param name="newState"></param>
        private void OnSetPauseButtonVisibility(bool newState)
        {
            if (Ftue.isFtueFlow) return;
            view.pauseInputDetectable.gameObject.SetActive(newState);
			// Hiding the button also closes an open menu, so it can't be left open with no way to
			// toggle.
			if (!newState && view.isOpen)
			{
				view.DismissPauseMenu();
			}
        }

        /// <summary>
        /// We want to close the pause menu if we're clicking the dark plane or the pause thing
        /// </summary>
        /// <param name="input"></param>
        private void OnDismissPauseMenuInput(InputDetectable input)
        {
            OnDismissPauseMenu();
        }

        /// <summary>
        /// close the pause menu
        /// </summary>
        private void OnDismissPauseMenu()
        {
            if (view.isOpen)
            {
                view.DismissPauseMenu();
            }
        }

        private void OnTurnRestart(InputDetectable inputDetectable)
        {
            GenericConfirmationDialogView dialogView = Resources.Load<GenericConfirmationDialogView>("Prefabs/UI/ConfirmationDialog");
            // On Yes the menu is dismissed before the restart signal, so it isn't left open over
            // the restarted turn.
            messageService.ShowDialog("CONFIRMATION", "CONFIRMATION_BODY", OnTurnRestartDialogResult, DialogType.YesNo, "MATCH_DIALOG_CONTAINER", dialogView);
        }

        private void OnTurnRestartDialogResult(DialogResult dialogResult)
        {
            if(dialogResult == DialogResult.Yes)
            {
                view.DismissPauseMenu();
                restartTurnSignal.Dispatch();
            }
        }

        /// <summary>
        /// Close dat menu if it's open....
        /// </summary>
        /// <param name="input"></param>
        private void OnCloseMenu(InputDetectable input)
        {
            // Tapping the dark plane closes only when the pause button is active as well, like the
            // toggle.
            if(view.pauseInputDetectable.gameObject.activeSelf && view.isOpen)
            {
                view.DismissPauseMenu();
            }
        }

        /// <summary>
        /// Toggle the visibility of the pause menu
        /// </summary>
        private void OnToggleMenu()
        {
            // A hidden pause button blocks the toggle from both the click and the signal.
            if(view.pauseInputDetectable.gameObject.activeSelf)
            {
                audioService.PlayFX("Sounds/ui/buttonaffirm1", Vector3.zero, 1.0f);
                view.Toggle();
            }
        }

        private void OnToggleMenu(InputDetectable input)
        {
            OnToggleMenu();
        }

        /// <summary>
        /// Quit match yo
        /// </summary>
        /// <param name="input"></param>
        private void OnGotoHQ(InputDetectable input)
        {
            // Leaving needs a Yes; the menu stays open during the dialog and on No.
            GenericConfirmationDialogView dialogView = Resources.Load<GenericConfirmationDialogView>("Prefabs/UI/ConfirmationDialog");
            messageService.ShowDialog("CONFIRMATION", "CONFIRMATION_BODY", OnDialogResult, DialogType.YesNo, "MATCH_DIALOG_CONTAINER", dialogView);
        }

        private void OnDialogResult(DialogResult dialogResult)
        {
            if(dialogResult == DialogResult.Yes)
            {
                goToHQMenuSignal.Dispatch();
            }
        }

        /// <summary>
        /// Show the graphics settings for a match
        /// </summary>
        /// <param name="input"></param>
        private void OnGraphicsSettings(InputDetectable input)
        {
            // Closes the menu first; reopening it hides the graphics settings again.
            view.DismissPauseMenu();
            view.matchGraphicsSettingsGo.SetActive(true);
        }
    }
}
