/*
 * Drives the daily-login button from the current login quest. Once configuration is ready it
 * starts non-pushable and then rechecks the quest on resume, on regained focus and when the
 * countdown runs out. A ready quest makes the button pushable; otherwise the countdown is set to
 * the time left before the quest unlocks. A click opens the daily login rewards modal.
 */
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{

	public class DailyLoginRewardButtonMediator : ListenerMediator 
	{
		public DailyLoginRewardButtonMediator() : base(){}
			
		[Inject]
		public DailyLoginRewardButtonView view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

		[Inject]
		public IQuestService questService { get; set; }

		[Inject]
		public IServerTimeService serverTimeService { get; set; }

		protected override void OnConfigReady ()
		{
			view.SetPushableState(false);
			view.timerView.timerRunsOutDelegate = OnTimeOut;
			UpdateQuestState ();
		}

		void OnApplicationPause (bool paused){
			if (!paused) {
				UpdateQuestState ();
			}
		}

		void OnApplicationFocus (bool hasFocus){
			if (hasFocus) {
				UpdateQuestState ();
			}
		}

		void UpdateQuestState (){
			// Returns quietly when the service or the current login quest is missing, leaving the
			// button as it was.
			if (questService == null) {
				return;
			}
			QuestVO quest = questService.CurrentLoginQuest ();
			if (quest == null) {
				return;
			}
            
			if (quest.state == QuestConstants.QUEST_STATE_READY) {
				view.SetPushableState (true);
			} else {
				// Example: time_lock 5000 and server time 4500 give 5000 - 4500 + 1000 = 1500 for
				// the timer. A result of zero or less waits a second, calls questService.Init and
				// checks again, repeating until the value is positive or the quest is ready.
				long timeBeforeUnlocked = quest.time_lock - serverTimeService.GetServerTimeSinceEpoch() + 1000;
				if (timeBeforeUnlocked > 0) {
					view.timerView.SetTimer (timeBeforeUnlocked);
				} else {
					Logger.Warn ("Daily Quest timer set to negative value: " + timeBeforeUnlocked);
					StartCoroutine (WaitThenRefresh ());
				}
			}
		}
	
		protected override void RegisterListeners ()
		{
			base.RegisterListeners ();
			RegisterListener<InputDetectable>(view.button.inputDetectable.inputClickSignal, OnButtonClicked);
		}

	
		IEnumerator WaitThenRefresh ()
		{
			yield return new WaitForSeconds (1.0f);
			questService.Init ();
			UpdateQuestState ();
		}

		/// <summary>
		/// Calls questService.Init before rereading the quest, so the refreshed state decides
		/// between pushable and a new countdown.
		/// </summary>
		void OnTimeOut (){
			questService.Init ();
			UpdateQuestState ();
		}

		private void OnButtonClicked(InputDetectable input)
		{
			navigationService.PushModalView(ViewId.DAILY_LOGIN_REWARDS);
		}
	}

}
