using UnityEngine;
using System.Collections;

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

		private Coroutine tallyCoroutine;

		/// <summary>
		/// Starts the count on this component; a count already running on it stops where it is.
		/// </summary>
		public void AnimateFromNumberToNumber(LocalizedLabel label, long from, long to)
		{
			if (tallyCoroutine != null)
			{
				StopCoroutine(tallyCoroutine);
				tallyCoroutine = null;
			}

			// A coroutine cannot run on an inactive object, so the end value is written at once.
			if (!gameObject.activeInHierarchy)
			{
				label.localizedText = GetFormattedText(to);
				return;
			}

			tallyCoroutine = StartCoroutine(AnimateNumberCoroutine(label, from, to));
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
			tallyCoroutine = null;
		}

		public string GetFormattedText(long value)
		{
			return string.Format(textFormat, value);
		}
	}
}
