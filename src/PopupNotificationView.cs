/*
 * Notification that drops down by animDistance from its resting position when Show is called and
 * slides back up when dismissed, after which the panel is deactivated. Start records both
 * positions. The dismiss listener is added when the object is enabled and removed when it is
 * disabled.
 */
namespace RalveZa
{
	using UnityEngine;
	using strange.extensions.mediation.impl;
	
	public class PopupNotificationView : View
	{
		public Transform animationParent;
		
		public UILabel headlineLabel;
		public UILabel messageLabel;
		
		public InputDetectable dismissInputDetectable;
		
		private Vector3 startPosition;
		private Vector3 endPosition;
		private GoTween openCloseAnimation;
		
		// y position that the view will animate downward
		private const float animDistance = 163f;
		
		// Use this for initialization
		protected override void Start ()
		{
			base.Start();

			this.startPosition = this.animationParent.localPosition;
			// Example: a start y of 500 gives an end y of 337.
			this.endPosition = new Vector3(this.startPosition.x, this.startPosition.y - animDistance, this.startPosition.z);
			
		}
		
		
		protected void OnEnable()
		{
			this.dismissInputDetectable.inputClickSignal.AddListener(OnDismissClicked);
		}
		
		protected void OnDisable()
		{
			this.dismissInputDetectable.inputClickSignal.RemoveListener(OnDismissClicked);
		}
		
		
		private void OnDismissClicked(InputDetectable input)
		{
			// Slides back to the recorded start position; the panel is deactivated only after the
			// tween completes.
			this.openCloseAnimation = this.animationParent.localPositionTo(0.25f, this.startPosition);
			this.openCloseAnimation.easeType = GoEaseType.CubicIn;
			this.openCloseAnimation.setOnCompleteHandler((c1) => 
				{
					this.animationParent.gameObject.SetActive(false);
				});
			Go.addTween(this.openCloseAnimation);
		}

		public void Show(string headlineKey, string messageKey)
		{
			this.animationParent.gameObject.SetActive(true);
			
			// The keys go to the LocalizedLabel next to each UILabel, which resolves them to text.
			this.headlineLabel.GetComponent<LocalizedLabel>().SetLabel(headlineKey);
			this.messageLabel.GetComponent<LocalizedLabel>().SetLabel(messageKey);
			
			this.openCloseAnimation = this.animationParent.localPositionTo(0.25f, this.endPosition);
			this.openCloseAnimation.easeType = GoEaseType.BounceIn;
			Go.addTween(this.openCloseAnimation);
		}
		
	}
}
