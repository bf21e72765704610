/*
 * Runs the level-up popup. When updateLevelProgressSignal delivers a new level, it disables the
 * shop plus button, plays a sound, shows the view and fills two reward grids: the current level's
 * rewards and, below max level, the next level's. Feature unlocks are added at once from
 * experience data, while product rewards are requested from the product service and added when its
 * callback returns. Pressing OK passes the last granted balance to the travel trails service, pops
 * the navigation stack and re-enables the plus button.
 */
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using Signal = strange.extensions.signal.impl.Signal;

namespace RalveZa
{
	public class LevelUpMediator : ListenerMediator
	{
		#region Dependency Injection

		[Inject]
		public LevelUpView view { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }

        [Inject]
        public IAudioService audioService { get; set; }

		[Inject]
		public UpdateExperienceVisualSignal updateExperienceVisualSignal { get; set; }

		[Inject]
		public IUserModel userModel { get; set; }

		[Inject]
		public IKeyedGameDataProvider <ExperienceVO> experienceData { get; set; }

		[Inject]
		public IKeyedGameDataProvider <FeatureUnlocksVO> unlocksData { get; set; }

		[Inject]
		public IProductService productService { get; set; }

		[Inject]
		public IXPService xpService { get; set; }

		[Inject]
		public UpdateLevelProgressSignal updateLevelProgressSignal { get; set; }

		[Inject]
		public ShopPlusButtonEnabledSignal shopPlusButtonEnabledSignal { get; set; }

		[Inject]
		public UpdateBalanceSignal updateBalanceSignal { get; set; }
		
		[Inject]
		public ITravelTrailsService travelTrailsService { get; set; }

		#endregion

		#region ListenerMediator (Unity's OnEnable) Methods
		
		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			
			RegisterListener<InputDetectable>(view.okInput.inputClickSignal, OnOk);
			RegisterListener<long>(updateLevelProgressSignal, OnLevelUpProgress);
		}
		
		#endregion
		
		#region Input Methods
		
		private void OnOk (InputDetectable input)
		{
			//update balance 
			List<ItemVO> result = xpService.GetLastGrantedBalance();
			travelTrailsService.SetUpdateBalance(result);
			navigationService.PerformNavigationOperation<Component>(new UINavigationInfo(UINavigationOperationType.POP));
			shopPlusButtonEnabledSignal.Dispatch(true);
		}
		
		#endregion
		
		#region Mediator Methods
		
		protected override void OnDisable()
		{
			// This is dispatched on every disable, so the experience visual update is sent however
			// the popup closes.
			updateExperienceVisualSignal.Dispatch(new UpdateExperienceVisualParam());
			base.OnDisable();
		}

		private void OnLevelUpProgress(long newVisualLevel)
		{
			shopPlusButtonEnabledSignal.Dispatch (false);
            audioService.PlayFX("Sounds/music/victory fpo3", Vector3.zero, 1f);
			view.ShowLevelUp ();
			// The view shows the previous level number and stores the new one. For example, 5
			// shows "4" and stores "5".
			view.SetNewLevel (newVisualLevel);
            
			// Build the reward list
			ConfigureItemsForLevel(newVisualLevel,LevelUpRewardLevelTier.CURRENT);
			// Don't show next rewards on max level
			if (newVisualLevel != ExperienceDataProvider.maxLevel)
			{
				// For level 7 below max, level 7's rewards go into the CURRENT grid and level 8's
				// go into the NEXT grid.
				ConfigureItemsForLevel(newVisualLevel+1,LevelUpRewardLevelTier.NEXT);
			}
		}

		/// <summary>
		/// Experience data is keyed by the level as a string, so 7 becomes "7". Each feature tag is
		/// then looked up in unlocksData to get its title.
		/// </summary>
		private void ConfigureItemsForLevel(long level,LevelUpRewardLevelTier levelTier)
		{
			//Add the features
			List<string> features = experienceData[level.ToString()].feature_unlock_tag;
			foreach(string feature in features)
			{
				LevelUpRewardViewData data = new LevelUpRewardViewData();
				data.title = unlocksData[feature].name;
                data.rewardItemKey = feature;
				data.rewardType = LevelUpRewardType.FEATURE;
				data.rewardLevelTier = levelTier;
				view.AddReward(data);
			}

			// Add the rewards 
            RequestRewards(level,levelTier);
		}

        void RequestRewards(long level,LevelUpRewardLevelTier levelTier)
        {
            List<string> items = experienceData[level.ToString()].reward_entry_ids;
            // The lambda captures level and tier, so the reply, which may arrive later, is added
            // to the right grid with the right level.
            productService.RequestProductEntries(items, null, (productResponse, success) => OnProductReceived(productResponse, success, level.ToString(), levelTier));
        }

        void OnProductReceived(GetProductEntryResponseVO productResponse, bool success, string level, LevelUpRewardLevelTier levelTier)
        {
            // Only a response that is null or has null items logs the error; in that case nothing
            // is added.
            if (productResponse != null && productResponse.items != null)
            {
                foreach(var product in productResponse.items)
                {
                    foreach(var item in product.product_records)
                    {
                        // Each product record becomes one reward cell that carries its own
                        // quantity.
                        AddRewardItem(level, levelTier, item.id, item.quantity);
                    }
                }
            }
            else
            {
                Logger.Error("No valid product response received for daily quest");
            }
        }

		/// <summary>
		/// An empty item id is skipped with a warning. Otherwise xpService builds the view data,
		/// and the tier is stamped on it before it is added.
		/// </summary>
		void AddRewardItem(string level, LevelUpRewardLevelTier levelTier,string rewardItem, int quantity = 1)
		{
			// Don't add if its null or empty
			if (string.IsNullOrEmpty(rewardItem))
			{
				Logger.Warn("LevelUpMediator: Received item with empty rewardsId!");
				return;
			}

			Logger.Log("Adding reward: " + rewardItem, GameLoggerLevel.UI);
			var rewardData = xpService.RewardDataForProduct(rewardItem, quantity);
			rewardData.rewardLevelTier = levelTier;
			view.AddReward(rewardData);
		}
		
		#endregion

	}
}
