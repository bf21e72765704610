/*
 * Slides an info panel up from below its zero line and can raise it further to reveal a secondary
 * info widget, keeping the open and close arrows and an extra faded panel in step.
 * PresentingAnimation and HidingAnimation override TweenPresentableView hooks and return tweens
 * between the hidden and presented positions. ShowSecondaryInfo and HideSecondaryInfo add their
 * own Go tweens and record showingSecondary. SetCanUseSecondary reads showingSecondary to choose
 * the arrow states.
 */
using UnityEngine;

namespace RalveZa
{
	[RequireComponent(typeof(UIWidget))]
	public class InfoPanelPresentableView : TweenPresentableView
	{
		public GameObject openArrow;

		public GameObject closeArrow;

		public int zValue = -400;

		public bool showingSecondary;

		public bool usesSecondaryInfo = true;

		public TweenAlpha extraPanelFader;

		private UIWidget secondaryInfoWidget;

		protected override Vector3 StartingPosition()
		{
			// Hidden position: a height of 300 gives y = -300, fully below the zero line. x is
			// always 0 and z keeps zValue (default -400).
			return new Vector3(0f, -(float)base.widget.height, (float)zValue);
		}

		protected override GoTween PresentingAnimation()
		{
			// The presented y is -height/2 with integer division, so a height of 301 gives -150.
			// The tween eases CubicIn on the way in and CubicOut on the way out.
			GoTween result = base.transform.localPositionTo(animationDuration, new Vector3(StartingPosition().x, -base.widget.height / 2, StartingPosition().z));
			result.easeType = GoEaseType.CubicIn;
			return result;
		}

		protected override GoTween HidingAnimation()
		{
			GoTween result = base.transform.localPositionTo(animationDuration, StartingPosition());
			result.easeType = GoEaseType.CubicOut;
			return result;
		}

		public void SetCanUseSecondary(bool canUseSecondary)
		{
			usesSecondaryInfo = canUseSecondary;
			// Disallowing secondary info while it is shown collapses it at once, using the widget
			// remembered from the last ShowSecondaryInfo or HideSecondaryInfo call.
			if (showingSecondary && !canUseSecondary)
			{
				HideSecondaryInfo(secondaryInfoWidget, true);
			}
			// Arrows are updated only when both are assigned: neither shows if disallowed, close
			// shows when expanded, open shows when collapsed.
			if (!(openArrow == null) && !(closeArrow == null))
			{
				if (!canUseSecondary)
				{
					openArrow.gameObject.SetActive(false);
					closeArrow.gameObject.SetActive(false);
				}
				else if (showingSecondary)
				{
					openArrow.gameObject.SetActive(false);
					closeArrow.gameObject.SetActive(true);
				}
				else
				{
					openArrow.gameObject.SetActive(true);
					closeArrow.gameObject.SetActive(false);
				}
			}
		}

		public void ShowSecondaryInfo(UIWidget secondaryInfo, bool immediate = false)
		{
			// The widget is remembered before the early return, so a later SetCanUseSecondary call
			// still has it.
			secondaryInfoWidget = secondaryInfo;
			if (!usesSecondaryInfo)
			{
				return;
			}
			if (extraPanelFader != null)
			{
				extraPanelFader.gameObject.SetActive(true);
				extraPanelFader.duration = animationDuration;
				// Clears any HideExtraPanel callback left by an unfinished hide, which would
				// otherwise deactivate the fader when its reverse play completes.
				extraPanelFader.SetOnFinished((EventDelegate)null);
				if (immediate)
				{
					extraPanelFader.GetComponent<UIWidget>().alpha = 1f;
				}
				else
				{
					extraPanelFader.ResetToBeginning();
					extraPanelFader.PlayForward();
				}
			}
			if (openArrow != null)
			{
				openArrow.SetActive(false);
			}
			if (closeArrow != null)
			{
				closeArrow.SetActive(true);
			}
			secondaryInfo.gameObject.SetActive(true);
			if (immediate)
			{
				// The expanded y is the presented y plus the secondary height: a height of 300 and
				// a secondary height of 120 give -150 + 120 = -30.
				base.transform.localPosition = new Vector3(StartingPosition().x, -base.widget.height / 2 + secondaryInfo.height, StartingPosition().z);
				secondaryInfo.alpha = 1f;
			}
			else
			{
				secondaryInfo.alpha = 0f;
				GoTween goTween = base.transform.localPositionTo(animationDuration, new Vector3(StartingPosition().x, -base.widget.height / 2 + secondaryInfo.height, StartingPosition().z));
				Go.addTween(goTween);
				// The widget's alpha is tweened from 0 to 1 over the same duration as the slide.
				GoTween tween = Go.to(secondaryInfo, animationDuration, new GoTweenConfig().floatProp("alpha", 1f));
				Go.addTween(tween);
			}
			showingSecondary = true;
		}

		private void HideExtraPanel()
		{
			if (extraPanelFader != null)
			{
				extraPanelFader.gameObject.SetActive(false);
			}
		}

		public void HideSecondaryInfo(UIWidget secondaryInfo, bool immediate = false)
		{
			if (extraPanelFader != null)
			{
				extraPanelFader.duration = animationDuration;
				if (immediate)
				{
					extraPanelFader.GetComponent<UIWidget>().alpha = 0f;
					extraPanelFader.gameObject.SetActive(false);
				}
				else
				{
					// Plays the reverse from fully shown, then deactivates the fader through
					// HideExtraPanel when it finishes.
					extraPanelFader.tweenFactor = 1f;
					extraPanelFader.PlayReverse();
					extraPanelFader.SetOnFinished(HideExtraPanel);
				}
			}
			secondaryInfoWidget = secondaryInfo;
			// When called from SetCanUseSecondary(false), the flag is already false here, and that
			// method then hides both arrows itself.
			if (usesSecondaryInfo)
			{
				if (openArrow != null)
				{
					openArrow.SetActive(true);
				}
				if (closeArrow != null)
				{
					closeArrow.SetActive(false);
				}
			}
			if (immediate)
			{
				base.transform.localPosition = new Vector3(StartingPosition().x, -base.widget.height / 2, StartingPosition().z);
				secondaryInfo.alpha = 0f;
			}
			else
			{
				GoTween goTween = base.transform.localPositionTo(animationDuration, new Vector3(StartingPosition().x, -base.widget.height / 2, StartingPosition().z));
				Go.addTween(goTween);
				GoTween tween = Go.to(secondaryInfo, animationDuration, new GoTweenConfig().floatProp("alpha", 0f));
				Go.addTween(tween);
			}
			showingSecondary = false;
		}
	}
}
