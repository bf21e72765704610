/*
 * Runs the achievements screen. On registration it fills the dependencies of the two achievement
 * tables and asks the rewards service to fetch achievements. After that it only reacts to signals.
 * A claim started from a cell goes to the rewards service. When the claim response arrives, the
 * mediator pushes the rewards view and, one frame later, fills it with a title, the reward items
 * and the new currency balance. When retrieval finishes, the in-progress table is shown; the tab
 * inputs switch tables and the daily quest input pushes its own view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class AchievementsMediator : ListenerMediator
	{
		[Inject]
		public AchievementsView view { get; set;}
		
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }
		
		[Inject]
		public UINavigationSignal uiNavigationSignal { get; set; }
		
		[Inject]
		public AchievementOperationSignal claimAchievement { get; set; }
        
        [Inject]
        public AchievementRetrievalDoneSignal achievementRetrievalDone { get; set; }
		
		[Inject]
		public ClaimAchievementResponseSignal claimAchievementResponseSignal { get; set; }
        
        [Inject]
        public IRewardsService rewardService { get; set; }
		
		[Inject]
		public ShowMultipleRewardsAddItemSignal showMultipleRewardsAddItemSignal { get; set; }
		
		[Inject]
		public ShowMultipleRewardsAddItemsSignal showMultipleRewardsAddItemsSignal { get; set; }
		
		[Inject]
		public SetMultipleRewardsTitleSignal setMultipleRewardsTitleSignal { get; set; }
		
		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }
        
        [Inject]
        public AchievementRefreshUISignal achievementRefreshUISignal { get; set; }
		
		[Inject]
		public INavigationService navigationService { get; set; }

		private MultipleRewardsView rewardsView;
		
		public override void OnRegister()
		{
			base.OnRegister();
			
			// The table controllers are plain fields of the view, not objects the injector built,
			// so their [Inject] members are filled here by hand, before achievement retrieval
			// starts.
			injectionBinder.injector.Inject(view.achievementsNew);
			injectionBinder.injector.Inject(view.achievementsClaimed);
			
			// Completion comes back through achievementRetrievalDone, which shows the in-progress
			// table.
			rewardService.RetrieveAchievements();
		}

        protected override void RegisterListeners()
        {
        	// Every listener is attached on REGISTER and detached on REMOVE, so none of these
        	// handlers keep firing once the mediator is removed.
        	RegisterListener(claimAchievement, OnClaimAchievement, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
	        RegisterListener(achievementRetrievalDone, OnAchievementRetrievalDone, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
            RegisterListener(view.newAchievementsInputDetectable.inputClickSignal, OnNewAchievements, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(view.completedAchievementsInputDetectable.inputClickSignal, OnCompletedAchievements, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(claimAchievementResponseSignal, OnClaimResponseArrived, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
			RegisterListener(view.dailyQuestInputDetectable.inputClickSignal, OnDailyQuest, ListenerMediationEvent.REGISTER, ListenerMediationEvent.REMOVE);
        }
        
        private void OnDailyQuest(InputDetectable Input) 
        {
        	navigationService.PerformNavigationOperation<Component>(new UINavigationInfo(UINavigationOperationType.PUSH, ViewId.DAILY_QUEST, true));
        }

        /// <summary>
        /// CLAIM_INITIATED comes from a cell's collect button and starts the server claim. The two
        /// completion types only ask the UI to refresh. Any other operation type is ignored.
        /// </summary>
        private void OnClaimAchievement(AchievementOperationType type, AchievementVO vo)
        {
            if (type == AchievementOperationType.CLAIM_INITIATED)
            {
                this.rewardService.ClaimAchievement(vo.id);
            }
            else if (type == AchievementOperationType.CLAIM_COMPLETED || type == AchievementOperationType.RETRIEVE_COMPLETED)
            {
                achievementRefreshUISignal.Dispatch();
            }
        }
        
        private void OnAchievementRetrievalDone()
        {
	        view.ShowInProgressAchievments();
        }
		
		private void ShowRewardForAchievement(ClaimAchievementResponseVO vo)
		{
			// The view is pushed first, and its contents are filled by the coroutine one frame
			// later, so the signals go out after the pushed view has had a frame to set itself up.
			navigationService.PerformNavigationOperation<MultipleRewardsView>(new UINavigationInfo(UINavigationOperationType.PUSH, ViewId.REWARDS, true));
			StartCoroutine(PopulateAchievementReward(vo));
			
		}
		
		private IEnumerator PopulateAchievementReward(ClaimAchievementResponseVO vo)
		{
			yield return null;
			// The title is a localization key, not display text.
			setMultipleRewardsTitleSignal.Dispatch("CONGRATULATIONS!_YOU_GET_STUFF_REWARD_DIALOGUE");
			
			showMultipleRewardsAddItemsSignal.Dispatch(vo.reward_items);
			updateBalanceSignal.Dispatch(vo.currency_balance, false);
		}
		
		
		private void OnNewAchievements(InputDetectable input)
		{
			view.ShowInProgressAchievments();
		}

        private void OnCompletedAchievements(InputDetectable input)
        {
            view.ShowCompletedAchievements();
        }
		
		/// <summary>
		/// Each claim response opens a fresh rewards view through ShowRewardForAchievement.
		/// </summary>
		private void OnClaimResponseArrived(ClaimAchievementResponseVO vo)
		{
			ShowRewardForAchievement(vo);
		}
		
	}
}
