/*
 * Shows a points-gained banner in one of three tier styles. It fades the banner in, keeps it up
 * for about two seconds or until dismissed, then fades it out and hides it. Calls that arrive
 * while a banner is up add to the shown total and restart the two-second timer rather than
 * starting a second coroutine. isShowingMessage and startTime are shared between
 * ShowCelebrationMessage and that coroutine.
 */
using System.Collections;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class UnitDeathCelebrationView : View
	{
		public GameObject contents;

		public InputDetectable dismissInputDetectable;

		public TweenAlpha fadeInOut;

		public GameObject tier1Go;

		public LocalizedLabel tier1Label;

		public GameObject tier2Go;

		public LocalizedLabel tier2Label;

		public GameObject tier3Go;

		public LocalizedLabel tier3Label;

		private bool isDismissed;

		private float startTime;

		private bool isShowingMessage;

		private int shownValue;

		public void ShowCelebrationMessage(int tier, int value)
		{
			// For example, 50 followed by 30 within the window shows 80, and the later call's tier
			// replaces the earlier style.
			if (isShowingMessage)
			{
				shownValue += value;
				startTime = Time.time;
			}
			else
			{
				shownValue = value;
			}
			string label = string.Format(Localization.Get("HUD_GAINED_POINTS"), shownValue);
			// A new message clears any earlier dismissal so it gets its full display time.
			isDismissed = false;
			contents.SetActive(true);
			HideAllTiers();
			switch (tier)
			{
			case 1:
				tier1Go.SetActive(true);
				tier1Label.SetLabel(label);
				break;
			case 2:
				tier2Go.SetActive(true);
				tier2Label.SetLabel(label);
				break;
			case 3:
				tier3Go.SetActive(true);
				tier3Label.SetLabel(label);
				break;
			}
			if (!isShowingMessage)
			{
				StartCoroutine(ShowCelebrationSign());
			}
		}

		public void OnDismissClicked(InputDetectable input)
		{
			isDismissed = true;
		}

		private void HideAllTiers()
		{
			tier1Go.SetActive(false);
			tier2Go.SetActive(false);
			tier3Go.SetActive(false);
		}

		private IEnumerator ShowCelebrationSign()
		{
			isShowingMessage = true;
			fadeInOut.ResetToBeginning();
			fadeInOut.PlayForward();
			startTime = Time.time;
			// Polls every 0.1 s, so a dismissal or the end of the timer is noticed up to 0.1 s
			// late.
			while (Time.time < startTime + 2f && !isDismissed)
			{
				yield return new WaitForSeconds(0.1f);
			}
			fadeInOut.PlayReverse();
			// Waits half a second after starting the reverse fade before hiding the contents. Only
			// after that can a new message start a fresh coroutine.
			yield return new WaitForSeconds(0.5f);
			HideAllTiers();
			contents.SetActive(false);
			isShowingMessage = false;
		}
	}
}
