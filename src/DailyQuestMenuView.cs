/*
 * Holds the daily quest menu's list view and the detectable of its battles button.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyQuestMenuView : View 
	{

		public DailyQuestListView dailyQuestListView;
		public InputDetectable battlesInputDetectable;

			
	}

}
