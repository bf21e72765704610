using strange.extensions.injector.api;
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;
using Signal = strange.extensions.signal.impl.Signal;

namespace RalveZa
{
	
	/// <summary>
	/// Drives the leaderboard screen: switches between global and friends boards, shows cached
	/// scores at once, then replaces them with fresh data and pages more scores in on scroll.
	/// </summary>
	public class LeaderboardMediator : ListenerMediator
	{
		#region Dependency Injection

		
		[Inject]
		public LeaderboardView view { get; set; }

		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal { get; set; }

		[Inject]
		public ILeaderboardService leaderboardService { get; set; }

        [Inject]
        public IInjectionBinder injectionBinder { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

		[Inject]
		public UIOverlayDismissedSignal uiOverlayDismissedSignal {get;set;}

		#endregion

		#region Private Variables

		private LeaderboardType leaderboardType;

		private LeaderboardModel currentModel;

		private IEnumerator currentPopulatingRoutine;

		#endregion


		#region ListnerMediator(Unity's OnEnable) Methods


		protected override void RegisterListeners()
		{
			base.RegisterListeners();
			
			RegisterListener<InputDetectable>(view.globalInputDetectable.inputClickSignal, OnGlobalLeaderboard);
			RegisterListener<InputDetectable>(view.friendsInputDetectable.inputClickSignal, OnFriendsLeaderboard);
		}

        protected override void OnConfigReady()
        {
            // Init data source
            injectionBinder.injector.Inject(view.dataSource);
            // Select the Clear Rank leaderboard
            leaderboardType = LeaderboardType.LEADERBOARD_CLEAR;
            SetGlobalLeaderboard();
        }
		
		#endregion

		#region Listenable Methods

		private void OnOkClicked(InputDetectable input)
		{
			goToHQMenuSignal.Dispatch();
			uiOverlayDismissedSignal.Dispatch();
		}

		private void OnGlobalLeaderboard(InputDetectable input)
		{
            SetGlobalLeaderboard();
		}

        private void SetGlobalLeaderboard()
        {
            // Tapping the tab that is already shown does nothing, which avoids reloading the same
            // board.
            if (leaderboardType == LeaderboardType.LEADERBOARD_GLOBAL)
            {
                return;
            }

            leaderboardType = LeaderboardType.LEADERBOARD_GLOBAL;
            view.ActivateGlobalLeaderboard();

            // Get the cached version (will be null initially, otherwise whatever it is, will get replaced after refresh)
            currentModel = leaderboardService.GetCachedLeaderboard(leaderboardType);
            RefreshLeaderboardInternal(true);

            // Refresh the leaderboard data, and cache it for later
            leaderboardService.GetGlobalLeaderboard(RefreshLeaderboard);
        }
		
		private void OnFriendsLeaderboard(InputDetectable input)
		{

            // Same guard as the global tab: repeated taps on Friends are ignored.
            if (leaderboardType == LeaderboardType.LEADERBOARD_FRIENDS)
            {
                return;
            }
			
            leaderboardType = LeaderboardType.LEADERBOARD_FRIENDS;
            view.ActivateFriendsLeaderboard();
			
            // Get the cached version (will be null initially, otherwise whatever it is, will get replaced after refresh)
            currentModel = leaderboardService.GetCachedLeaderboard(leaderboardType);
            RefreshLeaderboardInternal(true);


			// Refresh the leaderboard data, and cache it for later
            leaderboardService.GetFriendsLeaderboard(RefreshLeaderboard);
        }
		
		
		public void RefreshLeaderboard(LeaderboardModel model, bool success)
		{
			// A failed request leaves the current list as it is.
			if (!success)
			{
				return;
			}

            currentModel = model;
			RefreshLeaderboardInternal(false);

            // If the user was not found in the leaderboard, put the user to the bottom of it
            if(!model.containsUser)
            {
                // Get ranks below current score
                RequestAdditionalLeaderboardItems(false, true);

                //  Switch the flag so this request is done only once
                model.containsUser = true;
            }
			
		}

        public void PopulateAdditionalLeaderboardItems(LeaderboardModel model, bool success)
        {
            RefreshLeaderboard(model, success);
        }
		
		private void RefreshLeaderboardInternal(bool removePrevious)
		{
			if (removePrevious)
			{
				view.RemoveAllScores();
			}

			
			if (currentModel != null)
			{
				RefreshScores();
			}

        }

        /// <summary>
        /// Requests additional leaderboard scores.
        /// </summary>
        /// <param name="lowerRank">If set to <c>true</c> populate ranks below.</param>
		public void RequestAdditionalLeaderboardItems(bool lowerRank = false, bool includeMyRank = false)
        {
			// Refresh the leaderboard data with the existing max score, and populate that model
			view.isRefreshing = true;
            leaderboardService.GetAdditionalLeaderboardScores(
                leaderboardType, 
                PopulateAdditionalLeaderboardItems, 
                -1,
                lowerRank);
        }

		
		private void RefreshScores()
		{
			// Only a warning is logged here; the next line still dereferences the data source.
			if (view.dataSource == null)
			{
				Logger.Warn ("Data source of type LeaderboardDataSource not found for gameObject: " + view.ToString());
			}

            view.dataSource.SetData(currentModel.scores);

            // The "unavailable" notice shows only when a score dictionary exists and is empty.
            if(currentModel.scoresDictionary != null)
            {
    			view.leaderboardUnavailable.gameObject.SetActive(currentModel.scoresDictionary.Count == 0);
            }

  			view.Display();
		}

        /// <summary>
        /// Paging trigger: scrolling up past the top loads higher ranks, scrolling down past the
        /// bottom loads lower ranks, each only while that bound is not yet reached.
        /// </summary>
        public void LateUpdate()
        {
            if (view.isRefreshing)
            {
                return;
            }

            // If the page is scrolled all the way to the top and its not already at most scores
            if (view.scrollView.currentMomentum.y > 0.005f && currentModel != null && !currentModel.IsUpperBoundReached())
            {
                Vector3 constraint = view.scrollView.panel.CalculateConstrainOffset(view.scrollView.bounds.min, view.scrollView.bounds.max);

                // Make sure the grid is overshot a bit and we're trying to load the upper score bounds
                if (constraint.y < -1)
                {
                    RequestAdditionalLeaderboardItems();
                }
            }
            // If the page is scrolled all the way to the bottom and its not already at the lowest scores
            else if (view.scrollView.currentMomentum.y < -0.005f && currentModel != null && !currentModel.IsLowerBoundReached())
            {
                Vector3 constraint = view.scrollView.panel.CalculateConstrainOffset(view.scrollView.bounds.min, view.scrollView.bounds.max);

                // Make sure the grid is overshot a bit and we're trying to load the next scores
                if (constraint.y > 1)
                {
                    RequestAdditionalLeaderboardItems(true);
                }
            }

        }

		#endregion


	}
}
