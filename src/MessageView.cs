/*
 * Shows a message overlay over a blurred backdrop, either for a fixed time or until the player
 * presses a confirm button. ShowMessage is a coroutine. With a positive duration it waits until
 * the time runs out or until HideMessage sets showStopper, then hides and runs the callback. With
 * confirm and no duration it stores the callback and subscribes the click handler, which
 * unsubscribes itself, hides and runs the callback. Every hide goes through HideUIElements, which
 * runs the blur's hide coroutine and deactivates the whole object once that finishes.
 */
namespace RalveZa
{
    using UnityEngine;
    using System.Collections;
    using strange.extensions.mediation.impl;
    
    
	public class MessageView : View
    {
        public UISprite background;
        public InputDetectable confirmButton;
        public GameObject confirmButtonGo;
        public LocalizedLabel messageLabel;
		public LocalizedLabel messageLabelLarge;
		public UISprite blackBackgroundSprite;

		public int errorFontSize = 144;
		public int normalFontSize = 84;

        bool showStopper = false;
        System.Action onMessageCompleteCallback;
		bool isConfirm = false;

		BlurPresentableView blur;

		protected override void Awake()
		{
			base.Awake();

			// The black sprite starts hidden; ShowMessage turns it on only when the blur has no
			// texture to show.
			blackBackgroundSprite.gameObject.SetActive(false);
		}

		protected override void Start()
		{
			base.Start();
			blur = GetComponent<BlurPresentableView>();
		}

        /// <summary>
        /// Drops the click listener that the confirm path of ShowMessage adds, in case the object
        /// is disabled before the button is pressed.
        /// </summary>
        protected void OnDisable()
        {
            if (confirmButton != null)
            {
                if (confirmButton.inputClickSignal != null)
                {
                    confirmButton.inputClickSignal.RemoveListener(OnClick);
                }
            }
        }

        public IEnumerator ShowMessage(string msg, bool isModal, float duration, bool confirm, int fontSize, bool largeFont, System.Action callback)
		{
			if(blur == null)
			{
				blur = GetComponent<BlurPresentableView>();
			}
			if(blur != null)
			{
				blur.PresentView();
			}
			// When the blur texture is empty, the plain black sprite is shown behind the message
			// instead.
			blackBackgroundSprite.gameObject.SetActive((blur.blurTexture.mainTexture == null));

			isConfirm = confirm;
			// Reset so that a stop requested for an earlier message does not end this one at once.
			showStopper = false;

			if(largeFont)
			{
				messageLabel.gameObject.SetActive (false);
				messageLabelLarge.gameObject.SetActive (true);

				messageLabelLarge.localizedText = msg;
			}
			else
			{
				messageLabelLarge.gameObject.SetActive (false);
				messageLabel.gameObject.SetActive (true);

				messageLabel.localizedText = msg;
				// Only the normal label takes the fontSize argument; the large label keeps its own
				// size.
				messageLabel.label.fontSize = fontSize;
			}

			background.gameObject.SetActive (isModal);

            // Duration takes priority over confirm: with both set, the button stays hidden and a
            // warning is logged. With duration 0 or less and confirm false, neither branch runs,
            // and the message stays until HideMessage is called.
            if (duration > 0)
            {
                confirmButtonGo.SetActive(false);

                if(confirm)
                {
                    Logger.Warn("Cannot have confirm button with duration.");
                }

                float time = 0;

                // Counts real frame time, so a duration of 2 at 60 fps lasts about 120 frames,
                // unless showStopper ends it earlier.
                while(showStopper == false && time < duration)
                {
                    yield return null;
                    time += Time.deltaTime;
                }

                showStopper = false;

				HideUIElements();
                if (callback != null)
                {
                    callback();
                }
            }
            else if (confirm)
            {
				confirmButtonGo.SetActive (true);
                onMessageCompleteCallback = callback;
                confirmButton.inputClickSignal.AddListener(OnClick);
            }

        }

        public void HideMessage()
        {
            // Clears only the confirm-path callback. In the timed path the loop then exits and the
            // callback passed to ShowMessage still runs, because that one is held in the
            // coroutine.
            onMessageCompleteCallback = null;
            showStopper = true;

			HideUIElements();
        }

        void OnClick()
        {
            if (isConfirm)
            {
                OnClick(confirmButton);
            }
        }

        void OnClick(InputDetectable inputDetectable)
        {
            // Unsubscribes before anything else, so one message gets at most one click.
            confirmButton.inputClickSignal.RemoveListener(OnClick);
            showStopper = true;

			HideUIElements();

			if (onMessageCompleteCallback != null)
            {
                onMessageCompleteCallback();
            }

            onMessageCompleteCallback = null;

		}

		void HideUIElements()
		{
			// The panel parts are hidden only after the blur has finished hiding, so that the
			// message and blur disappear together; alpha 0 and deactivation follow.
			StartCoroutine(blur.HideViewCoroutine(animate: false, onComplete: () =>
            {
				background.gameObject.SetActive(false);
				confirmButtonGo.SetActive(false);
				messageLabel.gameObject.SetActive(false);
				GetComponent<UIWidget>().alpha = 0f;
			    gameObject.SetActive(false);
            }));
        }

	}
}
