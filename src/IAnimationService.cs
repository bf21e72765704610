/*
 * Declares scale and alpha tweens applied to a list of transforms with staggered start times.
 */
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	/** <summary>Service for tweening groups of items.</summary> */
	public interface IAnimationService
	{
		/// <summary>
		/// Both methods take a shared delay, a duration, a per-item stagger, start and end values,
		/// and a visible-item cap.
		/// </summary>
		void TweenItemsScale(List<Transform> items, float delay, float duration, float perItemDelay, Vector3 fromScale, Vector3 toScale, int maxVisible);
		void TweenItemsAlpha(List<Transform> items, float delay, float duration, float perItemDelay, float fromAlpha, float toAlpha, int maxVisible);
	}
}
