// Stand-in for GoKit's Transform extension methods (global namespace): each makes a tween of one transform value
// and runs it at once.
using UnityEngine;

public static class GoKitTweenExtensions
{
	public static GoTween localPositionTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new GoTweenConfig().addTweenProperty(new PositionTweenProperty(endValue, isRelative, true)));
	}

	public static GoTween scaleTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new GoTweenConfig().addTweenProperty(new ScaleTweenProperty(endValue, isRelative)));
	}

	/// <summary>Tweens localEulerAngles (the name is GoKit's own spelling).</summary>
	public static GoTween localEularAnglesTo(this Transform self, float duration, Vector3 endValue, bool isRelative = false)
	{
		return Go.to(self, duration, new GoTweenConfig().addTweenProperty(new EulerAnglesTweenProperty(endValue, isRelative, true)));
	}
}
