/*
 * Tweened HUD panel whose present tween moves its local position to (1, 1, 1) over one second and
 * whose hide tween moves it back to the origin. Start turns the overlay on. Disabling waits one
 * frame, then marks the state Hidden and deactivates the object.
 */
using System.Collections;

namespace RalveZa
{
	public class MatchHudPresentableView : TweenPresentableView
	{
		public UnityEngine.GameObject overlayGO;
		
		protected override void Start()
		{
			base.Start();
			SetOverlayActive(true);
		}

		public void SetOverlayActive(bool active)
		{
			overlayGO.SetActive(active);
		}
		
		protected override GoTween PresentingAnimation()
		{
			GoTween tween = transform.localPositionTo(1f, UnityEngine.Vector3.one);
			return tween;
		}

		protected override GoTween HidingAnimation()
		{
			return transform.localPositionTo(1f, UnityEngine.Vector3.zero);
		}

		protected override IEnumerator InternalDisableViewCoroutine()
		{
			yield return null;
			state = PresentState.Hidden;
			gameObject.SetActive(false);
		}
	}
}
