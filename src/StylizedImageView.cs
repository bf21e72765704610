using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// A unit or reward picture in the game's framed style. A new image can be presented as it
	/// arrives; Flinch plays the shake that answers a tap the image cannot act on.
	/// </summary>
	[RequireComponent(typeof(AnimatedPresentableView))]
	public class StylizedImageView : View
	{
		public const string FLINCH_TRIGGER = "flinch";

		public UITexture imageTexture;
		public InputDetectable inputDetectable;

		private AnimatedPresentableView _presentableView;
		public AnimatedPresentableView presentableView
		{
			get
			{
				if (_presentableView == null)
				{
					_presentableView = GetComponent<AnimatedPresentableView>();
				}
				return _presentableView;
			}
		}

		/// <summary>
		/// A null texture leaves the previous one. With present set, the image is shown again,
		/// for callers that hid it while the texture loaded.
		/// </summary>
		public void SetCurrentImage(Texture2D texture, bool present = false)
		{
			if (texture == null)
			{
				return;
			}

			imageTexture.mainTexture = texture;

			if (present)
			{
				presentableView.PresentView(true);
			}
		}

		public void Flinch()
		{
			presentableView.animator.SetTrigger(FLINCH_TRIGGER);
		}
	}
}
