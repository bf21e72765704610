/*
 * Keeps the user profile panel in step with the user model and several signals. OnConfigReady
 * requests the profile picture, starts the view's load coroutine, dispatches an experience visual
 * update and caches the unit directory button's collider. Signals then set the progress label, the
 * visual level, the currency filter and the animated currency numbers. Either details button
 * toggles a rewards panel for the next level. Reward ids from the experience data are resolved
 * into product entries, then rebuilt in the view using data from the XP service.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa {
	public class UserProfileMediator : ListenerMediator {

		/// <summary>
		/// Starts at userModel.level in OnConfigReady and then follows UpdateLevelProgressSignal.
		/// </summary>
		public long visualLevel;
		public bool detailsVisible = false;
		/// <summary>
		/// Cached in OnConfigReady; until then, enable and disable requests for the unit directory
		/// button are dropped by the null check in OnUnitDirectoryButtonEnabled.
		/// </summary>
		public BoxCollider unitDirectoryCollider;


        [Inject]
		public UserProfileView view { get; set;}

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public IFriendsService friendsService { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
		public IKeyedGameDataProvider<ExperienceVO> experienceData { get;set;}

		[Inject]
		public IXPService xpService { get; set; }

		[Inject]
		public IProductService productService { get; set; }

		[Inject]
		public UpdateExperienceProgressSignal updateExperienceProgressSignal { get; set; }

		[Inject]
		public UpdateExperienceVisualSignal updateExperienceVisualSignal { get; set; }

		[Inject]
		public UpdateLevelProgressSignal updateLevelProgressSignal { get; set; }

		[Inject]
		public ShopPlusButtonEnabledSignal shopPlusButtonEnabledSignal { get; set; }

        [Inject]
        public SetUserProfileCurrencyFilteringSignal setUserProfileCurrencyFilteringSignal { get; set; }

        [Inject]
        public SetUserProfileCurrencyToCurrentValue setUserProfileCurrencyToCurrentValue { get; set; }

        [Inject]
        public UserProfileCurrencyWasUpdatedSignal userProfileCurrencyWasUpdatedSignal { get; set; }

        [Inject]
        public UnitDirectoryButtonEnabledSignal unitDirectoryButtonEnabledSignal { get; set; }


        protected override void RegisterListeners () {

			base.RegisterListeners ();

            RegisterListener( updateExperienceProgressSignal, OnExperienceProgress );

            RegisterListener( updateLevelProgressSignal, OnLevelProgress );

            RegisterListener( setUserProfileCurrencyFilteringSignal, OnSetCurrencyUpdateFilter );

            RegisterListener( setUserProfileCurrencyToCurrentValue, OnSetCurrencyToCurrentValue );

            RegisterListener( view.animationDetectable.animationEndedSignal, OnAnimationEnded );

            // Both details inputs share one handler, so a click on either one toggles the panel.
            RegisterListener( view.detailsInputDetectable.inputClickSignal, OnDetailsVisible );
			RegisterListener( view.openDetailsInputDetectable.inputClickSignal, OnDetailsVisible );


			RegisterListener( view.unitDirectoryButton.inputDetectable.inputClickSignal, OnUnitDirectory );
			RegisterListener( unitDirectoryButtonEnabledSignal, OnUnitDirectoryButtonEnabled, ListenerMediationEvent.OnEnable, ListenerMediationEvent.OnDisable );
		}

        private void OnShopButtonClicked(InputDetectable input) {

            if (navigationService.IsViewOnStack( ViewId.UNIT_DIRECTORY )) {
                unitDirectoryButtonEnabledSignal.Dispatch( false );
            }
        }

        protected override void OnConfigReady () {
			base.OnConfigReady ();

			// The details panel state is reset to hidden on each configuration.
			detailsVisible = false;


			friendsService.UpdateProfilePicture (
                OnProfilePictureUpdated,
                userModel.photo_url,
                userModel.id,
                true );

			visualLevel = userModel.level;

            StartCoroutine(view.UpdateProfileOnLoad(userModel));

			updateExperienceVisualSignal.Dispatch( new UpdateExperienceVisualParam() );
			

			unitDirectoryCollider = view.unitDirectoryButton.inputDetectable.GetComponent<BoxCollider>();
		}

		/// <summary>
		/// Exposes the view's level animation, so callers can yield on it until it finishes.
		/// </summary>
		public IEnumerator UpdateLevelCoroutine(string level, float levelPercentage = 1, bool leveledUp = true) {
			yield return view.UpdateLevelCoroutine(level, levelPercentage, leveledUp);
        }

        void OnProfilePictureUpdated( Texture2D texture ) {
			view.profileImageView.SetProfileImage( texture );
        }

        private void OnLevelProgress(long newVisualLevel) {
			
			visualLevel = newVisualLevel;
		}


		private void OnExperienceProgress( string progress ) {
			view.progressLabel.localizedText = progress;
		}

        void OnUnitDirectory(InputDetectable input) {
		    //switch to unit directory 
            
            //...prevent double-presses			
            unitDirectoryButtonEnabledSignal.Dispatch( false );

            // The button is disabled before the push; it comes back when the same signal is
            // dispatched with true, as the home menu does on config.
            navigationService.PushModalView(ViewId.UNIT_DIRECTORY);

            // If the shop is also on the stack, its plus button is switched off too.
            if( navigationService.IsViewOnStack( ViewId.SHOP )) {
                shopPlusButtonEnabledSignal.Dispatch( false );
            }
		}

        void OnDetailsVisible(InputDetectable input) {
		    //show level up details
            detailsVisible = !detailsVisible;
            view.detailsView.SetActive(detailsVisible);

            //update reward items
            if (detailsVisible)
            {
                // The details show rewards for the next level, so a user at level 7 gets the
                // entries from experienceData["8"].
                RequestRewards(userModel.level + 1);
            }
            else
            {
                view.RemoveAllRewards();
            }
        }

        void RequestRewards(long level)
		{
            List<string> rewardIDs = experienceData[level.ToString()].reward_entry_ids;
            // The requested level is captured in the callback, so the reward rows are built for
            // the level that was asked for.
            productService.RequestProductEntries(rewardIDs, null,
                delegate(GetProductEntryResponseVO productResponse, bool success) {
                    OnProductReceived(productResponse, success, level.ToString());
                });
        }

		void OnProductReceived(GetProductEntryResponseVO productResponse, bool success, string level)
		{
			var rewardProducts = new List<ProductEntryVO>();
			// A failed or null response yields an empty list, so the panel is cleared and left
			// empty rather than keeping old items.
			if(productResponse != null && productResponse.items != null && success)
			{
				rewardProducts = productResponse.items;
			}

            StartCoroutine(RepopulateRewards(rewardProducts, level));
		}

		IEnumerator RepopulateRewards(List<ProductEntryVO> items, string level)
		{
			view.RemoveAllRewards();

			// One frame passes between clearing the old rewards and adding the new ones.
			yield return null;

			foreach(ProductEntryVO item in items)
			{
				// Each product record becomes its own reward row, carrying its id and quantity.
				foreach(ProductRecordVO record in item.product_records)
				{
					AddRewardItem(level, record.id, record.quantity);
				}
			}

            // The grid is laid out once, after all rows have been added.
            view.UpdateGrid();
        }

        void AddRewardItem(string level, string rewardItem, int quantity = 1) 
		{
            // Records without an id are logged as a warning and skipped.
            if (string.IsNullOrEmpty(rewardItem))
            {
                Logger.Warn("LevelUpMediator: Received item with empty rewardsId!");
                return;
            }
            Logger.Log("Adding reward: " + rewardItem, GameLoggerLevel.UI);

			
            // use the IXPService to fetch the state necessary to visualize these rewards
            LevelUpRewardViewData model = xpService.RewardDataForProduct(rewardItem, quantity);

            // feed the data above to the view
			view.AddReward(model);
        }

		void OnAnimationEnded(AnimationDetectable animationDetectable) {
			// The level-up animation object is hidden once it reports that its animation has
			// ended.
			view.levelUpAnimation.gameObject.SetActive(false);
		}

		void OnUnitDirectoryButtonEnabled(bool enabled) {

			if (unitDirectoryCollider != null) {
				unitDirectoryCollider.enabled = enabled;
			}
		}

        /// <summary>
        /// Only stores the filter on the view.
        /// </summary>
        void OnSetCurrencyUpdateFilter(CurrencyUpdateFilter filter) {
            view.updateFilter = filter;
        }

        void OnSetCurrencyToCurrentValue() {
            // Each currency animates from the number the view currently shows to the model's
            // balance, and the was-updated signal is dispatched right after both animations are
            // started.
            view.AnimateSoftCurrencyNumber(view.currentSoft, userModel.softBalance);
            view.AnimateHardCurrencyNumber(view.currentHard, userModel.hardBalance);
            userProfileCurrencyWasUpdatedSignal.Dispatch();
        }
    }
}
