using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The button that plays the opponent's last turn again once its replay has finished.
	/// </summary>
	public class ReplayButtonView : View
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
