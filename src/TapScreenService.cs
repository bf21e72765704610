using System;
using System.Collections;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Tells when the player taps anywhere on the screen, through a screen-sized collider of the
	/// UI scene. The collider is switched on only while someone waits for a tap, so it does not
	/// swallow input the rest of the time.
	/// </summary>
	public class TapScreenService : MonoBehaviour, ITapScreenService
	{
		private InputDetectable tapInput;
		private Action tapCallback;
		private int waitingCount;

		/// <summary>
		/// Counts taps, so a waiter can tell that one has come since it started waiting.
		/// </summary>
		private int tapCount;

		public IEnumerator WaitForScreenToBeTapped()
		{
			return WaitForTap(-1f);
		}

		/// <summary>
		/// Ends at the first tap or once timeout seconds have passed.
		/// </summary>
		public IEnumerator WaitForScreenToBeTappedWithTimeout(float timeout)
		{
			return WaitForTap(timeout);
		}

		/// <summary>
		/// The collider that catches the taps; a new one replaces the last.
		/// </summary>
		public void SetColliderInputDetectable(InputDetectable input)
		{
			if (tapInput != null)
			{
				tapInput.inputClickSignal.RemoveListener(OnTapped);
			}

			tapInput = input;

			if (tapInput != null)
			{
				tapInput.inputClickSignal.AddListener(OnTapped);
				tapInput.gameObject.SetActive(waitingCount > 0);
			}
		}

		public void SetTapCallback(Action callback)
		{
			tapCallback = callback;
		}

		private IEnumerator WaitForTap(float timeout)
		{
			int tapsBefore = tapCount;
			float waited = 0f;

			SetWaiting(1);
			try
			{
				while (tapCount == tapsBefore && (timeout < 0f || waited < timeout))
				{
					yield return null;
					waited += Time.deltaTime;
				}
			}
			finally
			{
				SetWaiting(-1);
			}
		}

		private void SetWaiting(int change)
		{
			waitingCount = Mathf.Max(0, waitingCount + change);

			if (tapInput != null)
			{
				tapInput.gameObject.SetActive(waitingCount > 0);
			}
		}

		private void OnTapped(InputDetectable input)
		{
			tapCount++;

			if (tapCallback != null)
			{
				tapCallback();
			}
		}
	}
}
