/*
 * Drives the end-turn button through the EndTurnButtonState values stored on its view. A click in
 * Initilized or Cancelled ends the turn right away during the FTUE flow or when no units are
 * unmoved. Otherwise that click moves to Confirming and shows the unmoved-unit label, and a second
 * click there ends the turn. Cancel returns Confirming to Cancelled. Separately, after every
 * executed command other than end turn, it counts unmoved units on the board and switches the
 * TurboButtonStates visual to Excited when all have moved. Entity selection and active signals
 * enable or disable the button through the view.
 */
using UnityEngine;
using System.Linq;

namespace RalveZa {
    public class EndTurnButtonMediator : ListenerMediator {

        private bool _buttonIsEnabled;

        [Inject] public EndTurnButtonView view {get;set;}
        [Inject] public IPlayerCommandService playerCommandService {get;set;}
        [Inject] public IAudioService audioService {get;set;}
        [Inject] public HideChatWindowSignal hideChatWindowSignal {get;set;}
        [Inject] public HideMoreInfoSignal hideMoreInfoSignal {get;set;}
        [Inject] public NonPlayerControllerEndedSignal nonPlayerControllerEndedSignal {get;set;}
        [Inject] public ExecuteCommandEndSignal executeCommandEndSignal{get;set;}
        [Inject] public EntitySelectionEnabled entitySelectionEnabled {get;set;}
        [Inject] public EntitySelectionDisabled entitySelectionDisabled {get;set;}
        [Inject] public ICurrentMatchService currentMatchService {get;set;}
        [Inject] public AllUnitsMovedSignal allUnitsMovedSignal { get; set; }
        [Inject] public IMatchSceneLock matchSceneLock { get; set; }
        [Inject] public DamagePreviewPanelSignal damagePreviewPanelSignal { get; set; }
        [Inject] public UnitInfoPanelSignal unitInfoPanelSignal { get; set; }
        [Inject] public SetEndTurnButtonActiveSignal setEndTurnButtonActiveSignal { get; set; }

        /// <summary>
        /// The base registration runs first, then the two click targets (initialized and
        /// confirming) share one handler, because the switch on the view's state decides what a
        /// click means.
        /// </summary>
        protected override void RegisterListeners() {
            base.RegisterListeners();
            RegisterListener<InputDetectable>(view.buttonInitializedInputDetectable.inputClickSignal, OnEndButtonClicked);
            RegisterListener<InputDetectable>(view.buttonConfirmingInputDetectable.inputClickSignal, OnEndButtonClicked);
            RegisterListener<InputDetectable>(view.cancelInputDetectable.inputClickSignal, OnCancelClicked);
            RegisterListener(nonPlayerControllerEndedSignal, OnNonPlayerControllerEnded);
            RegisterListener(executeCommandEndSignal, OnExecuteCommand);
            // SetEnabledState resets the state to Initilized or Disabled, so one of these signals
            // arriving during Confirming drops the pending confirmation.
            RegisterListener(entitySelectionEnabled, EnableButton);
            RegisterListener(entitySelectionDisabled, DisableButton);
            RegisterListener(setEndTurnButtonActiveSignal, OnSetEndTurnButtonActive);
        }

        /// <summary>
        /// Starts the TurboButtonStates visual at Normal once configuration is ready.
        /// </summary>
        protected override void OnConfigReady() {
            gameObject.GetComponent<TurboButtonStates>().SetState(TurboButtonStates.ButtonState.Normal);
        }

        private void DisableButton() {
            view.SetEnabledState(false);
        }

        private void EnableButton() {
            view.SetEnabledState(true);
        }

        protected void OnSetEndTurnButtonActive(bool isActive) {
            view.SetEnabledState(isActive);
        }

        /// <summary>
        /// Fades the button to Transparent when a non-player controller finishes.
        /// </summary>
        private void OnNonPlayerControllerEnded() {
            gameObject.GetComponent<TurboButtonStates>().SetState(TurboButtonStates.ButtonState.Transparent);
        }

        /// <summary>
        /// Refreshes the button's visual after a player command finishes executing.
        /// </summary>
        private void OnExecuteCommand(IPlayerCommand command) {
            // Once the match scene is queued for unload, the signal is ignored and nothing is
            // touched.
            if (matchSceneLock.isMatchSceneQueuedForUnload) {
                return;
            }

            // The turn's own end command is skipped, so the Transparent state set by HandleEndTurn
            // is not replaced.
            if (command is EndTurnPlayerCommand) {
                return;
            }

            PlayerStateModel currentPlayerState = currentMatchService.currentMatch.state.currentPlayerState;
            // Counts only units that have not moved and stand on a tile; units with no currentTile
            // do not hold the prompt back.
            int unmovedUnitsCount = currentPlayerState.units.Count(u => (!u.movedThisTurn) && (u.currentTile != null));

            // The prompt needs zero unmoved units, and also either a day above 1 or a PVE match.
            // For example, a day-1 PVP match with every unit moved stays Normal, while the same
            // state on day 2 dispatches allUnitsMovedSignal and turns Excited.
            if (unmovedUnitsCount == 0 && (currentMatchService.currentMatch.state.currentDay > 1 || currentMatchService.currentMatch.type.id == MatchType.PVE.id)) {
                allUnitsMovedSignal.Dispatch(currentPlayerState);
                gameObject.GetComponent<TurboButtonStates>().SetState(TurboButtonStates.ButtonState.Excited);
            } else {
                gameObject.GetComponent<TurboButtonStates>().SetState(TurboButtonStates.ButtonState.Normal);
            }
        }

        /// <summary>
        /// Cancel is accepted only from Confirming; from any other state it logs a warning and
        /// changes nothing.
        /// </summary>
        private void OnCancelClicked(InputDetectable input) {
            if (view.endTurnButtonState != EndTurnButtonState.Confirming) {
                Logger.Warn("Trying to cancel end turn from a state other than confirming");
                return;
            }
            view.endTurnButtonState = EndTurnButtonState.Cancelled;
            view.SetVisualState(view.endTurnButtonState);
        }

        private void OnEndButtonClicked(InputDetectable input) {
            PlayerStateModel currentPlayerState = currentMatchService.currentMatch.state.currentPlayerState;
            // Unlike the count in OnExecuteCommand, this one includes units with no currentTile.
            int unmovedUnitsCount = currentPlayerState.units.Count(u => (!u.movedThisTurn));
            switch( view.endTurnButtonState) {
                // Once the turn is ending the state is Disabled, so further clicks fall through
                // here and do nothing.
                case EndTurnButtonState.Disabled:
                case EndTurnButtonState.Confirmed:
                    return; //nothing
                case EndTurnButtonState.Initilized:
                case EndTurnButtonState.Cancelled:
                    // FTUE flow or zero unmoved units skips the confirmation step; the label is
                    // then hidden, because SetUnmovedUnits shows it only for a nonzero count.
                    if (Ftue.isFtueFlow || unmovedUnitsCount == 0) {
                        HandleEndTurn();
                        view.SetUnmovedUnits(unmovedUnitsCount);
                    } else {
                        // With units left to move, the first click only asks for confirmation and
                        // shows the unmoved-unit label.
                        view.endTurnButtonState = EndTurnButtonState.Confirming;
                        view.SetVisualState(view.endTurnButtonState);
                        view.SetUnmovedUnits(unmovedUnitsCount);
                    }
                    break;
                case EndTurnButtonState.Confirming:
                    HandleEndTurn();
                    break;
            }
        }

        /// <summary>
        /// The state goes to Disabled first so repeat clicks are ignored. Then chat, more-info,
        /// damage preview and unit info panels are closed and the button goes transparent with its
        /// collider off. Only after that is the end-turn command created and executed.
        /// </summary>
        private void HandleEndTurn() {
            view.endTurnButtonState = EndTurnButtonState.Disabled;
            view.SetVisualState(view.endTurnButtonState);
            hideChatWindowSignal.Dispatch();
            hideMoreInfoSignal.Dispatch();
            DamagePreviewPanelSignalParams damagePreviewPanelSignalParams = new DamagePreviewPanelSignalParams(false);
            damagePreviewPanelSignal.Dispatch(damagePreviewPanelSignalParams);
            // A null unit with false closes the unit info panel.
            unitInfoPanelSignal.Dispatch(null, false);
            gameObject.GetComponent<TurboButtonStates>().SetState(TurboButtonStates.ButtonState.Transparent);
            gameObject.GetComponent<BoxCollider>().enabled = false;

            EndTurnPlayerCommand endTurnCommand = playerCommandService.CreatePlayerCommand<EndTurnPlayerCommand>();
            playerCommandService.ExecuteAndStore(endTurnCommand, null);
        }
    }
}
