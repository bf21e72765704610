/*
 * Wraps a hexagon button whose highlight marks a new or completed daily quest.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyQuestMenuButtonView : View 
	{

		public HexagonButtonView button;

		public void SetQuestAvailable(bool newQuestAvailable)
		{
			button.SetHighlightActive (newQuestAvailable);
		}
	}

}
