using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Counts a label from one number to another over a short time, writing each step with the
	/// same grouping format, so 1500 reads "1,500".
	/// </summary>
	public class TallyAnimationOnTextComponent : MonoBehaviour
	{
		public float duration = 1f;

		/// <summary>
		/// Composite format for the number, e.g. "+{0:N0}" for a reward.
		/// </summary>
		public string textFormat = "{0:N0}";

		/// <summary>
		/// The count running on each label: one component counts several labels (the top bar's two balances).
		/// </summary>
		private readonly Dictionary<LocalizedLabel, Coroutine> tallies = new Dictionary<LocalizedLabel, Coroutine>();

		/// <summary>
		/// Starts the count on the label; a count already running on that label stops where it is.
		/// </summary>
		public void AnimateFromNumberToNumber(LocalizedLabel label, long from, long to)
		{
			Coroutine running;
			if (tallies.TryGetValue(label, out running))
			{
				StopCoroutine(running);
				tallies.Remove(label);
			}

			// A coroutine cannot run on an inactive object, so the end value is written at once.
			if (!gameObject.activeInHierarchy)
			{
				label.localizedText = GetFormattedText(to);
				return;
			}

			tallies[label] = StartCoroutine(AnimateNumberCoroutine(label, from, to));
		}

		/// <summary>
		/// The label shows every step between the two numbers, eased out, and ends on exactly to.
		/// </summary>
		public IEnumerator AnimateNumberCoroutine(LocalizedLabel label, long from, long to)
		{
			float elapsed = 0f;
			label.localizedText = GetFormattedText(from);

			while (elapsed < duration && from != to)
			{
				yield return null;

				elapsed += Time.deltaTime;
				float t = Mathf.Clamp01(elapsed / duration);
				// Ease-out: fast at first and slowing near the target.
				float eased = 1f - (1f - t) * (1f - t);
				long current = from + (long)System.Math.Round((to - from) * (double)eased);
				label.localizedText = GetFormattedText(current);
			}

			label.localizedText = GetFormattedText(to);
			tallies.Remove(label);
		}

		public string GetFormattedText(long value)
		{
			return string.Format(textFormat, value);
		}
	}
}
