using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The button that skips the rest of a replay while one is playing.
	/// </summary>
	public class ReplaySkipButtonView : View
	{
		public InputDetectable inputDetectable;

		/// <summary>
		/// Shows or hides the button; a hidden button takes no taps.
		/// </summary>
		public void SetVisible(bool visible)
		{
			if (inputDetectable != null)
			{
				inputDetectable.gameObject.SetActive(visible);
			}
		}
	}
}
