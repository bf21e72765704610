using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// A radial progress ring; owners present it while something is pending and feed it the
	/// fraction done.
	/// </summary>
	[RequireComponent(typeof(AnimatedPresentableView))]
	public class LoadingIndicatorView : View
	{
		public UISprite progressSprite;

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
		/// progress runs from 0 (empty) to 1 (full); values outside are clamped.
		/// </summary>
		public void UpdateProgress(float progress)
		{
			progressSprite.fillAmount = Mathf.Clamp01(progress);
		}
	}
}
