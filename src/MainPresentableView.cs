/*
 * Presents a widget by fading its alpha to 1 over animationDuration with cubic-in easing; hiding
 * has no animation.
 */
using UnityEngine;

namespace RalveZa
{
    [RequireComponent(typeof(UIWidget))]
	public class MainPresentableView : TweenPresentableView
	{
        protected override GoTween PresentingAnimation()
        {
            var tween = new GoTween(widget, animationDuration, new GoTweenConfig().floatProp("alpha", 1f));
            tween.easeType = GoEaseType.CubicIn;

            return tween;
        }

        protected override GoTween HidingAnimation()
        {
            return null;
        }

        /// <summary>
        /// Empty override, so the base class's Awake does not run for this view.
        /// </summary>
        protected override void Awake()
        {
            
        }
	}
}
