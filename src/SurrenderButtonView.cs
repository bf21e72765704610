using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The surrender button of the match HUD.
	/// </summary>
	public class SurrenderButtonView : View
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
