using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Shows the game's messages, errors, confirmations, dialogs and network progress in the UI.
	/// The message popup (MessageView) and the progress popup (NetworkProgressView) are made from
	/// their prefabs on first use, under the UI root, and made again if a scene change destroyed
	/// them. Dialogs are made each time, in the container registered under their key.
	/// </summary>
	public class UIMessageService : MonoBehaviour, IMessageService
	{
		public const string MESSAGE_VIEW_PATH = "Prefabs/UI/MessageView";
		public const string NETWORK_PROGRESS_VIEW_PATH = "Prefabs/UI/NetworkProgressView";
		public const string DEFAULT_DIALOG_PATH = "Prefabs/UI/ConfirmationDialog";

		/// <summary>
		/// How long a message stays up when the caller gives no duration and no confirm button.
		/// </summary>
		public const float DEFAULT_MESSAGE_SECONDS = 2f;

		private MessageView messageView;
		private NetworkProgressView progressView;

		private NetworkProgressUIState progressState = NetworkProgressUIState.Hidden;
		private bool progressShown;
		private string progressTitle;
		private string progressMessage;

		private readonly Dictionary<string, UIWidget> dialogContainers = new Dictionary<string, UIWidget>();

		#region Network progress
		public NetworkProgressUIState GetNetworkProgressUIState()
		{
			return progressState;
		}

		/// <summary>
		/// A progress popup already up shows the new state at once.
		/// </summary>
		public void SetNetworkProgressUIState(NetworkProgressUIState progressUIState)
		{
			progressState = progressUIState;

			if (IsProgressShown() && progressState != NetworkProgressUIState.Hidden)
			{
				progressView.UpdateProgressState(progressState);
			}
		}

		/// <summary>
		/// The callback runs when the popup's confirm (retry) button is pressed.
		/// </summary>
		public void ShowNetworkProgressUI(Action callback = null)
		{
			NetworkProgressView view = GetProgressView();
			if (view == null)
			{
				return;
			}

			progressShown = true;
			view.gameObject.SetActive(true);
			view.SetCallback(callback);
			view.SetNetworkProgressText(progressTitle, progressMessage);
			view.UpdateProgressState(progressState);
		}

		public void HideNetworkProgressUI()
		{
			progressShown = false;

			if (progressView != null)
			{
				progressView.SetCallback(null);
				progressView.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Moves the bar of a popup that is up; ignored while none is.
		/// </summary>
		public void UpdateNetworkProgressUI(float progress)
		{
			if (IsProgressShown())
			{
				progressView.UpdateProgress(progress);
			}
		}

		/// <summary>
		/// Kept for every later popup until changed; null falls back to the generic text.
		/// </summary>
		public void SetNetworkProgressText(string title, string message)
		{
			progressTitle = title;
			progressMessage = message;

			if (progressView != null)
			{
				progressView.SetNetworkProgressText(title, message);
			}
		}
		#endregion

		#region Messages
		public void ShowMessage(String msg, float secs, bool isModal)
		{
			StartMessage(msg, isModal, secs, false, false, false, null);
		}

		public void ShowMessageLarge(String msg, float secs, bool isModal)
		{
			StartMessage(msg, isModal, secs, false, false, true, null);
		}

		public IEnumerator ShowMessageCoroutine(String msg)
		{
			return ShowMessageCoroutine(msg, DEFAULT_MESSAGE_SECONDS, false, false);
		}

		public IEnumerator ShowMessageCoroutine(String msg, bool isModal)
		{
			return ShowMessageCoroutine(msg, DEFAULT_MESSAGE_SECONDS, isModal, false);
		}

		public IEnumerator ShowMessageCoroutine(String msg, float secs)
		{
			return ShowMessageCoroutine(msg, secs, false, false);
		}

		/// <summary>
		/// Ends when the message has gone: after secs, or at once for a message kept up (secs not
		/// above zero).
		/// </summary>
		public IEnumerator ShowMessageCoroutine(String msg, float secs, bool isModal, bool largeFont)
		{
			MessageView view = PrepareMessageView();
			if (view == null)
			{
				yield break;
			}

			yield return view.StartCoroutine(view.ShowMessage(msg, isModal, secs, false, view.normalFontSize, largeFont, null));
		}

		/// <summary>
		/// Modal, with a confirm button; the callback runs when it is pressed.
		/// </summary>
		public void ShowConfirmMessage(String msg, Action callback = null)
		{
			StartMessage(msg, true, 0f, true, false, false, callback);
		}

		/// <summary>
		/// With confirm, a modal error that waits for the confirm button; without, the error goes
		/// after the default time.
		/// </summary>
		public void ShowError(String msg, bool confirm = true)
		{
			if (confirm)
			{
				StartMessage(msg, true, 0f, true, true, false, null);
			}
			else
			{
				StartMessage(msg, false, DEFAULT_MESSAGE_SECONDS, false, true, false, null);
			}
		}

		/// <summary>
		/// A modal error whose confirm button runs the callback.
		/// </summary>
		public void ShowError(String msg, Action callback)
		{
			StartMessage(msg, true, 0f, true, true, false, callback);
		}

		/// <summary>
		/// Ends once the error has been confirmed (with confirm) or has timed out (without), after
		/// the callback. An error hidden or replaced before that also ends it, without the callback.
		/// </summary>
		public IEnumerator ShowErrorCoroutine(string msg, bool confirm, Action callback)
		{
			MessageView view = PrepareMessageView();
			if (view == null)
			{
				yield break;
			}

			bool closed = false;
			Action onClosed = () =>
			{
				closed = true;
				if (callback != null)
				{
					callback();
				}
			};

			float secs = confirm ? 0f : DEFAULT_MESSAGE_SECONDS;
			view.StartCoroutine(view.ShowMessage(msg, confirm, secs, confirm, view.errorFontSize, false, onClosed));

			while (!closed && view != null && view.gameObject.activeSelf)
			{
				yield return null;
			}
		}

		/// <summary>
		/// Drops a pending confirm callback.
		/// </summary>
		public void HideMessage()
		{
			if (messageView != null && messageView.gameObject.activeSelf)
			{
				messageView.HideMessage();
			}
		}
		#endregion

		#region Dialogs
		public void AddDialogContainer(string key, UIWidget container)
		{
			if (string.IsNullOrEmpty(key))
			{
				Logger.Error("UIMessageService: a dialog container needs a key.");
				return;
			}
			dialogContainers[key] = container;
		}

		public void RemoveDialogContainer(string key)
		{
			if (key != null)
			{
				dialogContainers.Remove(key);
			}
		}

		/// <summary>
		/// An unknown or removed container key falls back to the default container (the main
		/// dialog container, else the UI root).
		/// </summary>
		public void ShowDialog(string title, string text, Action<DialogResult> callback = null, DialogType dType = DialogType.YesNo, string containerKey = null, GenericConfirmationDialogView dialogPrefab = null)
		{
			if (dialogPrefab == null)
			{
				dialogPrefab = Resources.Load<GenericConfirmationDialogView>(DEFAULT_DIALOG_PATH);
			}
			if (dialogPrefab == null)
			{
				Logger.Error("UIMessageService: no dialog prefab at " + DEFAULT_DIALOG_PATH);
				return;
			}

			GameObject parent = null;
			UIWidget container;
			if (containerKey != null)
			{
				if (dialogContainers.TryGetValue(containerKey, out container) && container != null)
				{
					parent = container.gameObject;
				}
				else
				{
					Logger.Warn("UIMessageService: no dialog container '" + containerKey + "'; using the default one.");
				}
			}
			if (parent == null)
			{
				parent = GetDefaultParent();
			}

			GameObject dialogObject = parent.AddChild(dialogPrefab.gameObject);
			GenericConfirmationDialogView dialog = dialogObject.GetComponent<GenericConfirmationDialogView>();
			dialog.Init(title, text, callback, dType);
		}
		#endregion

		#region Private
		private void StartMessage(string msg, bool isModal, float secs, bool confirm, bool error, bool largeFont, Action callback)
		{
			MessageView view = PrepareMessageView();
			if (view == null)
			{
				return;
			}

			int fontSize = error ? view.errorFontSize : view.normalFontSize;
			view.StartCoroutine(view.ShowMessage(msg, isModal, secs, confirm, fontSize, largeFont, callback));
		}

		/// <summary>
		/// The message popup, switched on and fully visible, ready for ShowMessage.
		/// </summary>
		private MessageView PrepareMessageView()
		{
			if (messageView == null)
			{
				messageView = CreateView<MessageView>(MESSAGE_VIEW_PATH);
				if (messageView == null)
				{
					return null;
				}
			}

			messageView.gameObject.SetActive(true);
			UIWidget widget = messageView.GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = 1f;
			}
			return messageView;
		}

		private NetworkProgressView GetProgressView()
		{
			if (progressView == null)
			{
				progressView = CreateView<NetworkProgressView>(NETWORK_PROGRESS_VIEW_PATH);
				if (progressView != null)
				{
					progressView.SetInputLister();
					progressView.gameObject.SetActive(false);
				}
			}
			return progressView;
		}

		private bool IsProgressShown()
		{
			return progressShown && progressView != null && progressView.gameObject.activeSelf;
		}

		private T CreateView<T>(string prefabPath) where T : Component
		{
			GameObject prefab = Resources.Load<GameObject>(prefabPath);
			T prefabView = prefab != null ? prefab.GetComponent<T>() : null;
			if (prefabView == null)
			{
				Logger.Error("UIMessageService: no " + typeof(T).Name + " prefab at " + prefabPath);
				return null;
			}

			return GetDefaultParent().AddChild(prefab).GetComponent<T>();
		}

		private GameObject GetDefaultParent()
		{
			UIWidget mainContainer;
			if (dialogContainers.TryGetValue(DialogContainerKeys.MAIN_DIALOG_CONTAINER, out mainContainer) && mainContainer != null)
			{
				return mainContainer.gameObject;
			}

			UIRoot root = FindObjectOfType<UIRoot>();
			return root != null ? root.gameObject : gameObject;
		}
		#endregion
	}
}
