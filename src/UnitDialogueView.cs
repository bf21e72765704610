using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa
{
	/// <summary>
	/// A unit's speech bubble: a title, a localized text and, when the reader has to tap it away,
	/// a tap-to-continue marker. closedSignal is sent when it is tapped away.
	/// </summary>
	public class UnitDialogueView : MonoBehaviour
	{
		public LocalizedLabel titleLabel;
		public LocalizedLabel textLabel;
		public GameObject tapToContinueIndicator;
		public InputDetectable closeInputDetectable;

		public readonly Signal closedSignal = new Signal();

		private InputDetectable listenedInput;

		/// <summary>
		/// title and text are localization keys; an empty title hides the title line. unit is the
		/// speaker, or null.
		/// </summary>
		public void Init(string dialogueTitle, string dialogueText, bool waitForTap, UnitModel unit)
		{
			if (titleLabel != null)
			{
				titleLabel.gameObject.SetActive(!string.IsNullOrEmpty(dialogueTitle));
				if (!string.IsNullOrEmpty(dialogueTitle))
				{
					titleLabel.SetLabel(dialogueTitle);
				}
			}
			if (textLabel != null)
			{
				textLabel.SetLabel(dialogueText ?? string.Empty);
			}
			if (tapToContinueIndicator != null)
			{
				tapToContinueIndicator.SetActive(waitForTap);
			}

			StopListening();
			if (waitForTap && closeInputDetectable != null)
			{
				listenedInput = closeInputDetectable;
				listenedInput.inputClickSignal.AddListener(OnCloseClicked);
			}
		}

		/// <summary>
		/// A tap closes the bubble only when it waits for one.
		/// </summary>
		public void Close()
		{
			StopListening();
			closedSignal.Dispatch();
		}

		private void OnCloseClicked(InputDetectable inputDetectable)
		{
			Close();
		}

		private void StopListening()
		{
			if (listenedInput != null)
			{
				listenedInput.inputClickSignal.RemoveListener(OnCloseClicked);
				listenedInput = null;
			}
		}

		private void OnDestroy()
		{
			StopListening();
		}
	}
}
