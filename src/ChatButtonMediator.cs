/*
 * Mediates the chat button. A click on its input component dispatches ShowChatWindowSignal, and
 * the pause-button visibility signal shows or hides the button. In matches against CPU or PVE,
 * chat is switched off at registration.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
    public class ChatButtonMediator : ListenerMediator
    {
        [Inject]
        public ChatButtonView view { get; set; }

        [Inject]
        public ShowChatWindowSignal showChatWindowSignal { get; set; }

        [Inject]
        public SetChatButtonState setChatButtonState { get; set; }
		
		[Inject]
		public ICurrentMatchService currentMatchService { get; set; }

        [Inject]
        public SetPauseButtonVisibilitySignal setPauseButtonVisibilitySignal { get; set; }

        protected override void RegisterListeners()
        {
            RegisterListener<InputDetectable>(view.ChatInputDetectable.inputClickSignal, OnChatButtonClicked);
            RegisterListener<bool>(setChatButtonState, OnChatButtonStateSet);
            RegisterListener<bool>(setPauseButtonVisibilitySignal, OnSetPauseButtonVisibility);
        }

        /// <summary>
        /// Hides or shows the view's game object together with the pause button.
        /// </summary>
        void OnSetPauseButtonVisibility(bool newState)
        {
            ((Component)view).gameObject.SetActive(newState);
        }

        protected void OnEnabled()
        {
            // Resets the button sprite's tint to white.
            view.chatButtonSprite.color = Color.white;
        }

        void OnChatButtonClicked(InputDetectable button)
        {
            showChatWindowSignal.Dispatch();
        }

        void OnChatButtonStateSet(bool isEdit)
        {
        }
        
        public override void OnRegister()
        {
            base.OnRegister();

			// Chat is off against CPU or PVE: disabling the BoxCollider stops clicks, and the
			// mediator's own game object is deactivated.
			if (currentMatchService.currentMatch.type.id == MatchType.CPU.id
			    || currentMatchService.currentMatch.type.id == MatchType.CPU.id
			    || currentMatchService.currentMatch.type.id == MatchType.PVE.id)
			{
			    BoxCollider chatBoxCollider = ((Component)view).gameObject.GetComponent<BoxCollider>();
				chatBoxCollider.enabled = false;
				base.gameObject.SetActive(false);
			}
        }
    }
}
