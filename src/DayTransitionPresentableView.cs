/*
 * Slides a full-width banner across the screen: it starts one widget width to the left, moves to
 * the centre with two UI sounds on present, and leaves one width to the right on hide.
 */
using UnityEngine;
using RalveZa;

namespace RalveZa
{
	[RequireComponent(typeof(UIWidget))]
	public class DayTransitionPresentableView : TweenPresentableView
	{
		[Inject]
		public IAudioService audioService { get; set; }

	    protected override void Awake()
	    {
	        base.Awake();
	        widget.SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject);
	        widget.SetAnchor((Transform)null);
	    }

	    protected override Vector3 StartingPosition()
	    {
	        // For a 1280-wide widget this is x = -1280; hiding moves it to x = 1280.
	        return new Vector3(-widget.width, 0);
	    }

		protected override GoTween PresentingAnimation()
		{
			audioService.PlayFX("Sounds/ui/scroll", Vector3.zero, .7f);
			audioService.PlayFX("Sounds/ui/lockdown", Vector3.zero, .5f, false);
			GoTween t = transform.localPositionTo(animationDuration, new Vector3(0,0));
			t.easeType = GoEaseType.CubicIn;
			return t;
		}

		protected override GoTween HidingAnimation()
		{
			GoTween t = transform.localPositionTo(animationDuration, new Vector3(widget.width,0));
			t.easeType = GoEaseType.CubicIn;
			return t;
		}
	}
}
