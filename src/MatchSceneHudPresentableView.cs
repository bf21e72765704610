/*
 * Parallax panel that moves relative to its current position over animationDuration. Presenting
 * moves it by the reference widget's width and/or height, on whichever axes are enabled. Hiding
 * moves it by the same amounts negated.
 */
namespace RalveZa
{
	public class MatchSceneHudPresentableView : ParallaxPresentableView
	{
		protected override GoTween PresentingAnimation()
		{
			// Example: with only RelativeWidth set and a 400-wide widget, presenting moves +400 on
			// x and hiding moves -400.
			float xAmount = RelativeWidth ? RelativeToWidget.width : 0;
			float yAmount = RelativeHeight ? RelativeToWidget.height : 0;
			return transform.localPositionTo(animationDuration, new UnityEngine.Vector3(xAmount, yAmount), true);
		}

		protected override GoTween HidingAnimation()
		{
			float xAmount = RelativeWidth ? -RelativeToWidget.width : 0;
			float yAmount = RelativeHeight ? -RelativeToWidget.height : 0;
			return transform.localPositionTo(animationDuration, new UnityEngine.Vector3(xAmount, yAmount), true);
		}
	}
}
