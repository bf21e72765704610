using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// Holds the match HUD's player controls as its children, shown and hidden together.
	/// </summary>
	public class PlayerControlsView : View
	{
		public void SetVisible(bool visible)
		{
			for (int i = 0; i < transform.childCount; i++)
			{
				transform.GetChild(i).gameObject.SetActive(visible);
			}
		}
	}
}
