/*
 * Runs the in-match chat panel: it toggles a container of preset chat bubbles built from
 * ChatOptions, writes the picked bubble's text into the current match state's message, and shows
 * the opponent's chat in one of two player bubbles. Opponent chat arrives in two steps over the
 * same signal. A dispatch with id "OPPONENT" only caches the text in incomingMessage. A later
 * dispatch with any other id shows the cached text in the p1 or p2 bubble, chosen by match type
 * and current player. Both bubbles hide again after 10 seconds or when either is clicked.
 */
using UnityEngine;
using strange.extensions.context.api;
using System.Collections;

namespace RalveZa {
    public class ChatWindowMediator : ListenerMediator {

        /// <summary>
        /// Holds the opponent text between the caching dispatch and the displaying dispatch; it is
        /// never cleared here, so every later displaying dispatch shows the same text again.
        /// </summary>
        private string incomingMessage = string.Empty;

        [Inject] public ChatWindowView view { get; set; }
        [Inject] public ShowChatWindowSignal showChatWindowSignal { get; set; }
        [Inject] public HideChatWindowSignal hideChatWindowSignal { get; set; }
        [Inject] public ShowOpponentChatSignal showOpponentChatSignal { get; set; }
        [Inject] public SetChatButtonState setChatButtonState {get;set;}
        [Inject] public ICurrentMatchService currentMatchService {get;set;}

        protected override void RegisterListeners() {
            RegisterListener(showChatWindowSignal, OnToggleChatWindow);
            RegisterListener(hideChatWindowSignal, OnHideChatWindow);
            RegisterListener<string, string>(showOpponentChatSignal, OnShowOpponentChat);
            // Both player bubbles share one dismiss handler, so clicking either hides both.
            RegisterListener<InputDetectable>(view.p1Bubble.inputDetectable.inputClickSignal, OnDismissChat);
            RegisterListener<InputDetectable>(view.p2Bubble.inputDetectable.inputClickSignal, OnDismissChat);
        }

        /// <summary>
        /// Each call flips visibility, so the same signal both opens and closes the panel.
        /// </summary>
        private void OnToggleChatWindow()
        {
            if (view.container.activeInHierarchy)
            {
                view.container.SetActive(false);
            }
            else
            {
                // Bubbles are rebuilt before the container is shown, and the stored message is
                // applied after that so SetMessage walks the new children.
                InitBubbles();
                view.container.SetActive(true);
                SetMessage(currentMatchService.currentMatch.state.message);
            }
        }

        /// <summary>
        /// Clears the grid and adds one bubble per ChatOptions entry, each wired to
        /// OnBubbleSelected; clearing first keeps repeated openings from stacking duplicate
        /// bubbles.
        /// </summary>
        public void InitBubbles()
        {
            GameObjectUtil.DestroyAllChildren(view.bubbleGrid.transform);
            ChatOptions chatOptions = new ChatOptions();
            foreach (string option in chatOptions.options)
            {
                GameObject bubble = NGUITools.AddChild(view.bubbleGrid.gameObject, view.chatbubblePrefab);
                ChatBubbleView bubbleView = bubble.GetComponent<ChatBubbleView>();
                bubbleView.SetMessage(option);
                bubbleView.inputDetectable.inputClickSignal.AddListener(OnBubbleSelected);
            }
            // Asks the NGUI grid to lay out the newly added children.
            view.bubbleGrid.repositionNow = true;
        }

        /// <summary>
        /// Marks only the bubble whose text equals message as selected; if no option matches, every
        /// bubble ends up unselected.
        /// </summary>
        private void SetMessage(string message)
        {
            foreach (Transform child in view.bubbleGrid.GetChildList())
            {
                ChatBubbleView bubble = child.GetComponent<ChatBubbleView>();
                bubble.SetSelected(bubble.GetMessage() == message);
            }
        }

        /// <summary>
        /// Picking a bubble stores its text as the match message, closes the panel and reports the
        /// chat button as active.
        /// </summary>
        private void OnBubbleSelected(InputDetectable input)
        {
            ChatBubbleView bubble = input.gameObject.GetComponent<ChatBubbleView>();
            currentMatchService.currentMatch.state.message = bubble.GetMessage();
            OnHideChatWindow();
            setChatButtonState.Dispatch(true);
        }

        private void OnHideChatWindow()
        {
            view.container.SetActive(false);
        }

        /// <summary>
        /// An empty view message turns the chat button state off, and any other text turns it on.
        /// </summary>
        private void OnOkClicked(InputDetectable button)
        {
            string message = view.GetMessage();
            currentMatchService.currentMatch.state.message = message;
            OnHideChatWindow();
            if (message == string.Empty)
            {
                setChatButtonState.Dispatch(false);
            }
            else
            {
                setChatButtonState.Dispatch(true);
            }
        }

        /// <summary>
        /// Restores the view from the stored match message; it dispatches only the off state, when
        /// that message is empty, and never the on state.
        /// </summary>
        private void OnCancelClicked(InputDetectable button)
        {
            string message = currentMatchService.currentMatch.state.message;
            view.SetMessage(message);
            if (message == string.Empty)
            {
                setChatButtonState.Dispatch(false);
            }
            OnHideChatWindow();
        }

        private void OnShowOpponentChat(string id, string message)
        {
            // This dispatch only caches the text and shows nothing.
            if (id == "OPPONENT")
            {
                incomingMessage = message;
                return;
            }

            // Nothing is shown until an "OPPONENT" dispatch has cached some text.
            if (incomingMessage == string.Empty)
            {
                return;
            }

            // Defaults to p2Bubble; PNP switches to p1 when the current player's id is "pnp", and
            // PVP switches to p1 when the current player's index is above 0 (for example, index 1
            // gives p1). Other match types keep p2.
            ChatBubbleView chatBubbleView = view.p2Bubble;
            MatchModel match = currentMatchService.currentMatch;
            if (match.type == MatchType.PNP)
            {
                if (match.state.currentPlayerState.id == "pnp")
                {
                    chatBubbleView = view.p1Bubble;
                }
            }
            else if (match.type == MatchType.PVP)
            {
                if (match.players.GetPlayerIndex(match.state.currentPlayerState.id) > 0)
                {
                    chatBubbleView = view.p1Bubble;
                }
            }

            chatBubbleView.gameObject.SetActive(true);
            chatBubbleView.SetMessage(incomingMessage);
            chatBubbleView.SetSelected(true);
            // Each display starts its own 10-second timer, so an earlier timer that is still
            // pending hides both bubbles when it fires.
            StartCoroutine(DismissBubblesAfterSomeTime());
        }

        private IEnumerator DismissBubblesAfterSomeTime()
        {
            yield return new WaitForSeconds(10);
            OnDismissChat(null);
        }

        /// <summary>
        /// Ignores its argument, so the timer can call it with null.
        /// </summary>
        private void OnDismissChat(InputDetectable input)
        {
            view.p1Bubble.gameObject.SetActive(false);
            view.p2Bubble.gameObject.SetActive(false);
        }
    }
}
