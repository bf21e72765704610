/*
 * Presentable view that slides relative to its position by +widget width when presenting and by
 * -widget width when hiding, using the widget held by the base class.
 */
namespace RalveZa
{
    using UnityEngine;
    
    public class SettingsPresentableView : TweenPresentableView
	{
        protected override GoTween PresentingAnimation()
        {
			var tween = transform.localPositionTo(animationDuration, new Vector3(widget.width, 0), true);
            tween.easeType = GoEaseType.CubicIn;
            return tween;
        }

        protected override GoTween HidingAnimation()
        {
			var tween = transform.localPositionTo(animationDuration, new Vector3(-widget.width, 0), true);
            tween.easeType = GoEaseType.CubicOut;
            return tween;
        }
	}
}
