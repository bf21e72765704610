/*
 * Switches the login reward button between pushable (highlight on, loading indicator hidden) and
 * waiting (indicator shown, no highlight).
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyLoginRewardButtonView : View
	{

	
		public HexagonButtonView button;
		public LoadingIndicatorView progressIndicator;
		public DailyQuestTimerView timerView;


		public void SetPushableState(bool pushable){

			if (pushable) {
				progressIndicator.presentableView.HideView ();
				button.SetHighlightActive (true);
			} else {
				progressIndicator.presentableView.PresentView ();
				button.SetHighlightActive (false);
			}
		}


	
	}

}
