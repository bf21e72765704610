using UnityEngine;
using System;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The countdown of the player's currency boost: shown while a boost runs, with the time left
	/// as hours, minutes and seconds, and hidden once none is left.
	/// </summary>
	public class BoostTimerView : View
	{
		public GameObject timerContainer;
		public LocalizedLabel timerLabel;

		/// <summary>
		/// The time left last shown, in milliseconds; 0 while the timer is hidden.
		/// </summary>
		public long timeLeft { get; private set; }

		public void SetTimeLeft(long milliseconds)
		{
			timeLeft = Math.Max(0L, milliseconds);

			timerContainer.SetActive(timeLeft > 0);
			if (timeLeft > 0)
			{
				timerLabel.localizedText = FormatTimeLeft(timeLeft);
			}
		}

		/// <summary>
		/// Whole hours, then minutes and seconds, rounded up so the last second reads 00:00:01:
		/// 90061000 ms reads "25:01:02".
		/// </summary>
		public static string FormatTimeLeft(long milliseconds)
		{
			long seconds = (Math.Max(0L, milliseconds) + 999) / 1000;
			return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
		}
	}
}
