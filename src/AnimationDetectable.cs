using System.Collections;
using UnityEngine;
using strange.extensions.signal.impl;

namespace RalveZa
{
	/// <summary>
	/// Reports when the animation on its object ends. The animation's events call
	/// OnAnimationStarted and OnAnimationEnded; without them, the animator's current state
	/// playing through once counts as the end.
	/// </summary>
	public class AnimationDetectable : MonoBehaviour
	{
		public readonly Signal<AnimationDetectable> animationEndedSignal = new Signal<AnimationDetectable>();

		public bool isAnimating { get; private set; }

		private Coroutine watchRoutine;

		protected void OnEnable()
		{
			OnAnimationStarted();
		}

		protected void OnDisable()
		{
			StopWatching();
			isAnimating = false;
		}

		/// <summary>
		/// Animation event at the first frame of the clip.
		/// </summary>
		public void OnAnimationStarted()
		{
			StopWatching();
			isAnimating = true;
			watchRoutine = StartCoroutine(WatchAnimator());
		}

		/// <summary>
		/// Animation event at the last frame of the clip.
		/// </summary>
		public void OnAnimationEnded()
		{
			StopWatching();
			if (!isAnimating)
			{
				return;
			}
			isAnimating = false;
			animationEndedSignal.Dispatch(this);
		}

		private IEnumerator WatchAnimator()
		{
			yield return null;
			Animator animator = GetComponent<Animator>();
			while (animator != null && animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1f)
			{
				yield return null;
			}
			watchRoutine = null;
			OnAnimationEnded();
		}

		private void StopWatching()
		{
			if (watchRoutine != null)
			{
				StopCoroutine(watchRoutine);
				watchRoutine = null;
			}
		}
	}
}
