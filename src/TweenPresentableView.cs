/*
 * Base for presentable views that animate in and out with Go tweens supplied by subclasses. The
 * present and hide coroutines move the shared state through Presenting, Presented, Hiding and
 * Hidden and dispatch the lifecycle signals around the animation. OnDisable resets the state, so a
 * view that was switched off can be presented again.
 */
using UnityEngine;
using System.Collections;

namespace RalveZa
{
	[RequireComponent(typeof(UIWidget))]
	public abstract class TweenPresentableView : BasePresentableView 
	{
		public UIWidget widget { get; protected set; }

		public bool anchorToScreen;

		protected abstract GoTween PresentingAnimation();
		protected abstract GoTween HidingAnimation();

		public float animationDuration = 0.2f;

		protected override void Awake() 
		{
		    base.Awake();

			widget = GetComponent<UIWidget>();

			if (widget != null)
			{
	            // Anchors are recalculated only when the widget is enabled, not every frame.
	            widget.updateAnchors = UIRect.AnchorUpdate.OnEnable;
				
				if(anchorToScreen)
				{
					widget.SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);
				}
			}
		}

		protected override IEnumerator InternalPresentViewCoroutine(bool animate, System.Action onComplete) 
		{
		    onPresenting.Dispatch();
            
			// The starting position is applied before activation, so subclasses can start the view
			// off screen.
			transform.localPosition = StartingPosition();
			gameObject.SetActive(true);

			// When a present or hide is already under way, the animation is skipped, but
			// onPresented and onComplete are still invoked.
			if (state != PresentState.Presenting && state != PresentState.Hiding)
			{
			    state = PresentState.Presenting;

				yield return null;

                if(!animate)
                {
                    state = PresentState.Presented;
                }
                else
                {
					GoTween anim = PresentingAnimation();
					Go.addTween(anim);
					yield return StartCoroutine(anim.waitForCompletion());
                    
                    // Waits one more frame after the tween completes before marking the view
                    // presented.
                    yield return null;

                    state = PresentState.Presented;
                }
			}

		    onPresented.Dispatch();
				
			if (onComplete != null)
                onComplete();
	    }

		protected virtual Vector3 StartingPosition()
		{
			return transform.localPosition;
		}

		protected virtual void OnDisable()
		{
			// Resets the state so that the next present on a re-enabled object is not treated as a
			// present or hide in progress.
			state = PresentState.Uninitialized;
		}

		protected override IEnumerator InternalHideViewCoroutine(bool animate, System.Action onComplete) 
		{
		    onHiding.Dispatch();

			// Only a fully presented view runs the hide sequence. In any other state, the hiding
			// and hidden signals fire without changing state.
			if (state == PresentState.Presented)
			{
			    state = PresentState.Hiding;

				yield return null;

				// Skips the tween when the object or component is inactive, because StartCoroutine
				// could not run. The state still becomes Hidden.
				if (animate && gameObject.activeInHierarchy && this.enabled)
				{
					GoTween anim = HidingAnimation();
					Go.addTween(anim);
					yield return StartCoroutine(anim.waitForCompletion());
				}

				state = PresentState.Hidden;
			}

		    onHidden.Dispatch();
				
			if (onComplete != null)
				onComplete();
		}
	}
}
