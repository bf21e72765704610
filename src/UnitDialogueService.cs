using System;
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Shows one unit speech bubble at a time for the trigger system. A message stays for secs
	/// seconds, or until tapped away when secs is not positive and the caller waits; a new
	/// message replaces the one shown.
	/// </summary>
	public class UnitDialogueService : MonoBehaviour, IUnitDialogueService
	{
		public UnitDialogueView dialogueView;

		/// <summary>
		/// Counts the messages shown, so the timer of a replaced message does not hide its
		/// successor.
		/// </summary>
		private int messageNumber;
		private bool messageOpen;

		private UnitDialogueView listenedView;

		/// <summary>
		/// Without wait the coroutine ends at once and a timer hides the message. With wait it ends
		/// when the message is gone: after secs seconds, or, for secs of zero or less, when the
		/// reader taps it away.
		/// </summary>
		public IEnumerator ShowMessage(String title, String text, Vector2 position, float secs, bool wait, UnitModel unitModel = null)
		{
			if (dialogueView == null)
			{
				Logger.Warn("No dialogue view to show: " + text);
				yield break;
			}

			if (listenedView != dialogueView)
			{
				dialogueView.closedSignal.AddListener(OnDialogueClosed);
				listenedView = dialogueView;
			}

			HideCurrentMessage();
			int thisMessage = ++messageNumber;
			messageOpen = true;

			dialogueView.gameObject.SetActive(true);
			dialogueView.transform.localPosition = new Vector3(position.x, position.y, 0f);
			dialogueView.Init(title, text, wait && secs <= 0f, unitModel);

			if (!wait)
			{
				if (secs > 0f)
				{
					StartCoroutine(HideAfter(thisMessage, secs));
				}
				yield break;
			}

			float shownFor = 0f;
			while (messageOpen && thisMessage == messageNumber)
			{
				if (secs > 0f && shownFor >= secs)
				{
					HideMessage(thisMessage);
					break;
				}
				yield return null;
				shownFor += Time.deltaTime;
			}
		}

		public void HideCurrentMessage()
		{
			messageOpen = false;
			if (dialogueView != null)
			{
				dialogueView.gameObject.SetActive(false);
			}
		}

		private IEnumerator HideAfter(int message, float secs)
		{
			yield return new WaitForSeconds(secs);
			HideMessage(message);
		}

		private void HideMessage(int message)
		{
			if (message == messageNumber)
			{
				HideCurrentMessage();
			}
		}

		private void OnDialogueClosed()
		{
			HideCurrentMessage();
		}
	}
}
