/*
 * Presents a widget by fading its alpha from 0 to 1 with a cubic ease-in, and hides it by fading
 * back to 0 with an expo ease-out. Both fades run over the base class's animation duration. The
 * widget is invisible from Awake onward until the presenting fade runs.
 */
using UnityEngine;

namespace RalveZa {
	[RequireComponent(typeof(UIWidget))]
	public class DefaultPresentableView : TweenPresentableView {

		[Inject]
		public IAudioService audioService { get; set; }


		protected override void Awake(){

			this.anchorToScreen = true;

		    base.Awake();

			//hide it
			widget.alpha = 0;
		}

		protected override Vector3 StartingPosition(){

			return new Vector3(0, 0, 0);
		}

		protected override GoTween PresentingAnimation(){
			widget.alpha = 0;

            
            // The affirm sound is skipped when no audio service was injected.
            if(audioService != null)
            {
                audioService.PlayFX("Sounds/ui/buttonaffirm1", Vector3.zero, 0.5f);
            }

			var tween = new GoTween(this.widget, this.animationDuration, new GoTweenConfig().floatProp("alpha", 1), null);

			tween.easeType = GoEaseType.CubicIn;

			return tween;
		}

		protected override GoTween HidingAnimation(){

			var tweenConfig = new GoTweenConfig().floatProp("alpha", 0);

			GoTween tween = new GoTween(this.widget, this.animationDuration, tweenConfig);
			tween.easeType = GoEaseType.ExpoOut;

			return tween;
		}

	}

}
