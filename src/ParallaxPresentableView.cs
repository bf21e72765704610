/*
 * Slide animations for presenting and hiding that move the view relative to its position by the
 * width of RelativeToWidget, its height, or both. Each animation plays a servo sound.
 */
namespace RalveZa
{
    using UnityEngine;
    using strange.extensions.injector;
    
    public class ParallaxPresentableView : TweenPresentableView
	{
		[Inject]
		public IAudioService audioService { get; set; }

		public UIWidget RelativeToWidget;
		public bool RelativeHeight = false;
		public bool RelativeWidth = true;

		protected override GoTween PresentingAnimation()
        {
			audioService.PlayFX ("Sounds/ui/servo-short", Vector3.zero, 0.8f, false, false);
			// Example: RelativeToWidget width 300, with RelativeWidth true and RelativeHeight
			// false, moves the view by +300,0 when presenting and by -300,0 when hiding. The true
			// argument makes the move relative.
			float presentingOffsetWidth = RelativeWidth ? RelativeToWidget.width : 0;
			float presentingOffsetHeight = RelativeHeight ? RelativeToWidget.height : 0;

			var tween = transform.localPositionTo(animationDuration, new Vector3(presentingOffsetWidth, presentingOffsetHeight), true);
            tween.easeType = GoEaseType.CubicIn;
            return tween;
        }

        protected override GoTween HidingAnimation()
        {
            audioService.PlayFX ("Sounds/ui/servo-short", Vector3.zero, 0.8f, false, false);
            float hidingOffsetWidth = RelativeWidth ? -RelativeToWidget.width : 0;
			float hidingOffsetHeight = RelativeHeight ? -RelativeToWidget.height : 0;

			var tween = transform.localPositionTo(animationDuration, new Vector3(hidingOffsetWidth, hidingOffsetHeight), true);
            tween.easeType = GoEaseType.CubicOut;
            return tween;
        }
	}
}
