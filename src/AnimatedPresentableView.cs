using UnityEngine;
using System;
using System.Collections;

namespace RalveZa
{
	/// <summary>
	/// Presents and hides through the Animator beside it: the "is_visible" bool drives the
	/// present and hide clips, and the state changes once the clip time has passed. Views that
	/// play more clips (badges, buttons) set their own parameters on the same animator.
	/// </summary>
	[RequireComponent(typeof(Animator))]
	[RequireComponent(typeof(UIWidget))]
	public class AnimatedPresentableView : BasePresentableView
	{
		public const string VISIBLE_PARAMETER = "is_visible";

		/// <summary>
		/// Length of the present and hide clips; an unanimated call skips the wait.
		/// </summary>
		public float animationDuration = 0.25f;

		private Animator _animator;
		public Animator animator
		{
			get
			{
				if (_animator == null)
				{
					_animator = GetComponent<Animator>();
				}
				return _animator;
			}
		}

		/// <summary>
		/// Set by the first Start: a view copied from a prefab this frame has not started yet.
		/// </summary>
		private bool started;

		protected override void Start()
		{
			base.Start();
			started = true;
		}

		protected override IEnumerator InternalPresentViewCoroutine(bool animate, Action onComplete)
		{
			// A view made this frame presents from its first frame, once it has started: its
			// animator plays from then, and its mediator, made at Start, sees onPresenting.
			if (!started)
			{
				yield return null;
			}
			onPresenting.Dispatch();
			state = PresentState.Presenting;
			gameObject.SetActive(true);

			animator.SetBool(VISIBLE_PARAMETER, true);

			if (animate && animationDuration > 0f)
			{
				yield return new WaitForSeconds(animationDuration);
			}

			state = PresentState.Presented;
			onPresented.Dispatch();

			if (onComplete != null)
			{
				onComplete();
			}
		}

		/// <summary>
		/// The object stays active after hiding; the hidden clip keeps it out of sight, as in the
		/// base view.
		/// </summary>
		protected override IEnumerator InternalHideViewCoroutine(bool animate, Action onComplete)
		{
			onHiding.Dispatch();
			state = PresentState.Hiding;

			animator.SetBool(VISIBLE_PARAMETER, false);

			// The wait needs a running coroutine, so an object switched off meanwhile ends at once.
			if (animate && animationDuration > 0f && gameObject.activeInHierarchy)
			{
				yield return new WaitForSeconds(animationDuration);
			}

			state = PresentState.Hidden;
			onHidden.Dispatch();

			if (onComplete != null)
			{
				onComplete();
			}
		}
	}
}
