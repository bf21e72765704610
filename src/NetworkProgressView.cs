/*
 * Shows the progress of a network operation as a title, a message, a fill bar and a retry button.
 * UpdateProgressState maps each state to the containers that are visible and to the localization
 * keys. Custom text from SetNetworkProgressText applies only in the Initiated and Processing
 * states. SetInputLister and SetCallback connect the retry button, shown in the Failed,
 * Disconnected and TimedOut states, to a caller's action. UpdateProgress tweens the bar's fill
 * toward a given amount.
 */
namespace RalveZa
{
    using UnityEngine;
    using System.Collections;
    using strange.extensions.mediation.impl;
    using System;

    public class NetworkProgressView : View
	{
		public InputDetectable confirmButtonInput;
		public LocalizedLabel confirmLabel;
		public GameObject confirmButtonContainer;
		
		public Action onConfirmCompleteCallback;

		public LocalizedLabel titleLabel;
		public LocalizedLabel messageLabel;
		public GameObject progressContainer;
		public UISprite progressSprite;

		public float progressAnimationDuration = 0.25f;
		public GoEaseType progressEaseType = GoEaseType.ExpoInOut;

		private NetworkProgressUIState proressState;
		private Action confirmCallback;
		private string progressTitle;
		private string progressMessage;

		/// <summary>
		/// Updates the state of the progress.
		/// </summary>
		/// <param name="proressState">Proress state.</param>
		public void UpdateProgressState(NetworkProgressUIState proressState)
		{
			// Failed and Disconnected share one layout: the bar is hidden and the retry button is
			// shown.
			switch(proressState)
			{
				case NetworkProgressUIState.Failed:
				case NetworkProgressUIState.Disconnected:

					progressContainer.SetActive(false);
					confirmButtonContainer.SetActive(true);

					messageLabel.SetLabel("UPDATE_FAILED");
					titleLabel.SetLabel("NETWORK_DISCONNECTED");
					confirmLabel.SetLabel("RETRY");
					break;

				case NetworkProgressUIState.Initiated:

					progressContainer.SetActive(true);
					// The fill is reset to empty and then tweened to 0.05, so a fresh operation
					// starts with a small visible sliver.
					progressSprite.fillAmount = 0.0f;
					StartCoroutine(AnimateProgress(0.05f));
					// Only null falls back to the default key; an empty string set through
					// SetNetworkProgressText is used as is.
					titleLabel.SetLabel((progressTitle == null) ? "NETWORK_PROGRESS" : progressTitle);
					messageLabel.SetLabel((progressMessage == null) ? "NETWORK_PROGRESS" : progressMessage);
					confirmButtonContainer.SetActive(false);

					break;

				// Processing leaves the bar and its fill as they were, so the fill from Initiated
				// or UpdateProgress stays.
				case NetworkProgressUIState.Processing:
					
					titleLabel.SetLabel((progressTitle == null) ? "NETWORK_PROGRESS" : progressTitle);
					messageLabel.SetLabel((progressMessage == null) ? "NETWORK_PROGRESS" : progressMessage);
					confirmButtonContainer.SetActive(false);

					break;

				// A timeout hides the bar but offers retry, like the failure states, with its own
				// title and message.
				case NetworkProgressUIState.TimedOut:

					progressContainer.SetActive(false);
					titleLabel.SetLabel("NETWORK_TIMEOUT");
					messageLabel.SetLabel("SLOW_CONNECTION");
					confirmButtonContainer.SetActive(true);
					confirmLabel.SetLabel("RETRY");

					break;

			}

		}

        /// <summary>
        /// Sets the network progress text.
        /// </summary>
        /// <param name="message">Message.</param>
        public void SetNetworkProgressText(string title, string message)
        {
            // The text is only stored here; it appears on the next Initiated or Processing update.
            this.progressTitle = title;
            this.progressMessage = message;
        }

		/// <summary>
		/// Sets the input lister.
		/// </summary>
		public void SetInputLister()
		{
			// Without a button or its signal there is nothing to subscribe to, so the error is
			// logged and no listener is added.
			if(this.confirmButtonInput == null || this.confirmButtonInput.inputClickSignal == null)
			{
				Logger.Error("Network Progress View confirm input detectable is null");
				return;
			}

			// The lambda reads confirmCallback when the click happens, so SetCallback can be
			// called before or after this.
			this.confirmButtonInput.inputClickSignal.AddListener((input) => {
				if(this.confirmCallback != null)
					this.confirmCallback();
			});
		}

		/// <summary>
		/// Sets the callback.
		/// </summary>
		/// <param name="callback">Callback.</param>
		public void SetCallback(Action callback)
		{
			this.confirmCallback = callback;
		}

        /// <summary>
        /// Updates the progress.
        /// </summary>
        /// <param name="pr">Pr.</param>
        public void UpdateProgress(float pr)
        {
            // Activated first because Unity cannot start a coroutine on an inactive GameObject.
            gameObject.SetActive(true);
            StartCoroutine(AnimateProgress(pr));
        }

        /// <summary>
        /// The target is a UISprite fillAmount in the 0 to 1 range; with no argument the bar fills
        /// completely.
        /// </summary>
        IEnumerator AnimateProgress(float fillAmount = 1.0f)
		{
			// The tween sets the property named "fillAmount" over progressAnimationDuration using
			// progressEaseType; the coroutine ends when the tween completes.
			GoTween progressTween = new GoTween(progressSprite, progressAnimationDuration, new GoTweenConfig().floatProp("fillAmount", fillAmount));
			progressTween.easeType = progressEaseType;
			
			Go.addTween(progressTween);

			yield return StartCoroutine(progressTween.waitForCompletion());
		}
		
	}
}
