using UnityEngine;
using System;
using System.Collections;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The invasion entry in the battles menu: a button to the invasion menu, a scrim while the
	/// feature is locked, and a countdown to the next change of the invasion matches, after which
	/// the owner refreshes the entry.
	/// </summary>
	public class InvasionView : View
	{
		public InputDetectable invasionButton;
		public GameObject invasionLockScrim;
		public LocalizedLabel timerLabel;

		private Coroutine timerCoroutine;

		/// <summary>
		/// Counts milliseconds down on the label and then calls onTimerEnd. A new timer replaces
		/// the running one, so refreshes that re-arm the timer never stack.
		/// </summary>
		public void AddTimer(long milliseconds, Action onTimerEnd)
		{
			StopTimer();

			if (!gameObject.activeInHierarchy)
			{
				return;
			}

			timerCoroutine = StartCoroutine(TimerCoroutine(milliseconds, onTimerEnd));
		}

		public void StopTimer()
		{
			if (timerCoroutine != null)
			{
				StopCoroutine(timerCoroutine);
				timerCoroutine = null;
			}
		}

		private IEnumerator TimerCoroutine(long milliseconds, Action onTimerEnd)
		{
			double remaining = Math.Max(0L, milliseconds) / 1000.0;

			while (remaining > 0)
			{
				SetTimeLeft(remaining);
				yield return null;
				remaining -= Time.deltaTime;
			}

			SetTimeLeft(0);
			timerCoroutine = null;

			if (onTimerEnd != null)
			{
				onTimerEnd();
			}
		}

		private void SetTimeLeft(double seconds)
		{
			if (timerLabel == null)
			{
				return;
			}

			TimeSpan left = TimeSpan.FromSeconds(Math.Ceiling(seconds));
			timerLabel.localizedText = string.Format("{0:00}:{1:00}:{2:00}", (int)left.TotalHours, left.Minutes, left.Seconds);
		}

		protected virtual void OnDisable()
		{
			// The owner re-arms the timer when it refreshes the entry after enabling it again.
			StopTimer();
		}
	}
}
