/*
 * Connects the UI scene to navigation. When config is ready, it gives the scene's navigation
 * controller to the navigation service, sets up the root and pushes MAINVIEW if the user is
 * already logged in, and only then sends the ready signal. Listeners added in RegisterListeners
 * push and pop the results, match stats, rewards, custom match and campaign screens, either on
 * uiView.navigationController directly or through navigationService. Handlers that must fill a
 * screen push it first, then wait one frame in a coroutine before sending the populate signals.
 * The user profile panel is shown or hidden to follow login, match start and HUD state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UISceneMediator : ListenerMediator
    {
        /// <summary>
        /// Only loggedIn is read, in OnConfigReady, to decide whether to go straight to MAINVIEW.
        /// </summary>
        [Inject]
        public IUserModel userModel { get; set; }
        
        [Inject]
        public INetworkService networkService { get; set; }
        
        [Inject]
        public UISceneView uiView { get; set; }

        [Inject]
        public UINavigationReadySignal uiNavigationReadySignal { get; set; }

        #region UI Handling Signals

        [Inject]
        public LoginSuccessSignal loginSuccessSignal { get; set; }

        [Inject]
        public SetHudVisibleStateSignal setHudVisibleStateSignal { get; set; }

        [Inject]
        public HudEnabledStateChangeSignal hudEnabledStateChangeSignal { get; set; }

        [Inject]
        public SetUserProfileVisibilitySignal setUserProfileVisibilitySignal { get; set; }

        [Inject]
        public ShowResultsScreenSignal showResultsScreenSignal { get; set; }

        [Inject]
        public GoToUISceneSignal goToUISceneSignal { get; set; }

        [Inject]
        public ShowResultsScreenWithRewardsSignal showResultsScreenWithRewardsSignal { get; set; }

        [Inject]
        public HideResultsScreenSignal hideResultsScreenSignal { get; set; }

        [Inject]
        public PopulateResultsScreenSignal populateResultsScreenSignal { get; set; }

		[Inject]
		public BackButtonVisiblitySignal backButtonVisiblitySignal { get; set; }

		[Inject]
		public PopulateResultsScreenMatchRewardsSignal populateResultsScreenMatchRewardsSignal { get; set; }
		
        [Inject]
        public ShowRewardScreenSignal showRewardScreenSignal { get; set; }
        
        [Inject]
        public ShowMatchStatsScreenSignal showMatchStatsScreenSignal { get; set; }

        [Inject]
        public HideMatchStatsScreenSignal hideMatchStatsScreenSignal { get; set; }

        [Inject]
        public PopulateMatchStatsScreenSignal populateMatchStatsScreenSignal { get; set; }

        [Inject]
        public CustomMatchSelectedSignal customMatchSelectedSignal { get; set; }

        [Inject]
        public LoadMatchSceneBeginSignal loadMatchSceneBeginSignal { get; set; }

        [Inject]
        public EnterCampaignButtonPressedSignal enterCampaignButtonPressedSignal { get; set; }

        #endregion

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public ITapScreenService tapScreenService { get; set; }

        /// <summary>
        /// Used only in SetUserProfile, to inject the profile panel that is built at runtime.
        /// </summary>
        [Inject]
        public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }

        [Inject]
        public IRemoteNotificationService remoteNotificationService { get; set; }

        /// <summary>
        /// The controller must be registered and the root initialised before LoggedIn pushes
        /// MAINVIEW, and before the ready signal lets listeners navigate.
        /// </summary>
        protected override void OnConfigReady()
        {
            base.OnConfigReady ();

            navigationService.SetCurrentNavigationController(uiView.navigationController);

            uiView.navigationController.InitWithRootView(uiView);

            if (userModel.loggedIn)
            {
                LoggedIn();
            }
            
            // Runs whether or not the user is logged in, so the tap collider is set up on every
            // config-ready.
            tapScreenService.SetColliderInputDetectable (uiView.tapGiantCollider);

            uiNavigationReadySignal.Dispatch();
        }

        #region Signal Handling
        
        protected override void RegisterListeners()
        {
            base.RegisterListeners ();
            // Each handler's parameter types match its signal's payload. For example,
            // showRewardScreenSignal carries a string id and a long quantity, which
            // ShowRewardScreen receives in the same order.
            RegisterListener<LoginResponseVO>(loginSuccessSignal, OnLoginSuccess);
			RegisterListener<MatchModel>(showResultsScreenSignal, OnShowResultsScreen);
			RegisterListener<ResultsScreenSignalParams>(showResultsScreenWithRewardsSignal, OnShowResultsScreenWithRewards);
			RegisterListener(hideResultsScreenSignal, OnHideResultsScreen);
            RegisterListener<MatchModel>(showMatchStatsScreenSignal, OnShowMatchStatsScreen);
            RegisterListener(hideMatchStatsScreenSignal, OnHideMatchStatsScreen);
            RegisterListener(customMatchSelectedSignal, OnCustomMatch);
            RegisterListener<MatchVO>(loadMatchSceneBeginSignal, OnMatchSet);
            RegisterListener(enterCampaignButtonPressedSignal, OnEnterCampaign);
            RegisterListener(goToUISceneSignal,OnGoToUI);
            RegisterListener<bool>(hudEnabledStateChangeSignal, OnHudEnabledStateChange);
			RegisterListener<bool>(backButtonVisiblitySignal, OnBackButtonVisibleChange);
            RegisterListener<bool>(setUserProfileVisibilitySignal, OnUserProfileVisibleChange);

            RegisterListener<string, long>(showRewardScreenSignal, ShowRewardScreen);
        }
        
        #endregion
        
        #region private
        
        /// <summary>
        /// Reached from OnConfigReady when the user model is already logged in, and from
        /// OnLoginSuccess. The intro objects are cleared before MAINVIEW goes on the stack.
        /// </summary>
        private void LoggedIn()
        {
            RemoveIntro();

            // Guards against pushing MAINVIEW twice when already logged in and a login success
            // arrives as well.
            if (uiView.navigationController.TopViewMeta().name != UINavigationController.ViewIdToViewName(ViewId.MAINVIEW))
            {
                uiView.navigationController.PushView(UINavigationController.ViewByViewId(ViewId.MAINVIEW), false);

                // The profile is scheduled only when MAINVIEW was actually pushed here, not when
                // it was already on top.
                StartCoroutine(OnMainLoaded());
            }
        }

        /// <summary>
        /// The coroutine starts before the navigation call, but its first step waits a frame, so
        /// the profile becomes active after PopToMainAndPushView has run.
        /// </summary>
        private void OnGoToUI()
        {
            StartCoroutine(OnMainLoaded());
            navigationService.PopToMainAndPushView(ViewId.HEADQUARTERS);

        }

        /// <summary>
        /// Waits one frame, so the profile is shown after the pushed view has started presenting.
        /// During the first-time user flow it is skipped.
        /// </summary>
        private IEnumerator OnMainLoaded()
        {
            yield return null;

            if (Ftue.isFtueFlow)
                yield break;
            
            SetUserProfile(true);

            yield break;
        }

        /// <summary>
        /// Instantiates the profile panel once under this object and reuses it afterwards. It is
        /// injected again on every call.
        /// </summary>
        private void SetUserProfile(bool active = true)
        {
            // ViewByViewId logs and returns null for an unmapped name, which the check below turns
            // into a silent return.
            UIViewControllerMetaData meta = UINavigationController.ViewByViewId(ViewId.USER_PROFILE);

            // Does nothing if the profile mapping or its prefab is missing.
            if (meta == null || meta.viewPrefab == null)
            {
                return;
            }

            if (uiView.userProfile == null)
            {
                // The panel is parented under this mediator's GameObject, not under a navigation
                // parent view, so it never enters the navigation stack.
                GameObject go = NGUITools.AddChild(this.gameObject, meta.viewPrefab.gameObject);
                go.name = meta.name;

                uiView.userProfile = go.GetComponent<UserProfileView>();
                // The mapping entry is pointed at the live panel, so later lookups of USER_PROFILE
                // see this instance.
                meta.view = uiView.userProfile;
            }
            // Injection runs on every call, including when the existing panel is reused.
            injectionBinder.injector.Inject(uiView.userProfile);

            uiView.userProfile.gameObject.SetActive(active);
        }

        /// <summary>
        /// The login landing object is only deactivated, while the intro object is destroyed. If no
        /// object has a tag, that step is skipped.
        /// </summary>
        private void RemoveIntro()
        {
            GameObject loginSceneGO = GameObject.FindGameObjectWithTag("LoginLanding");

            if (loginSceneGO != null)
            {
                loginSceneGO.SetActive(false);
            }

            GameObject go = GameObject.FindGameObjectWithTag("GameIntro");

            if (go != null)
            {
                Destroy(go);
            }
        }

        #endregion
        
        #region signal callbacks

        private void OnLoginSuccess(LoginResponseVO responseVO)
        {
            // A response that carries an error causes no navigation at all.
            if (responseVO.error == null)
            {
                LoggedIn();
            }
        }

        private void OnShowResultsScreen(MatchModel match)
        {
			// Pushed without animation on the controller itself, not through navigationService.
			uiView.navigationController.PushView(UINavigationController.ViewByViewId(ViewId.RESULTS), false);
            StartCoroutine(WaitFrameThenConfigResultsScreen(match));			
		}

		/// <summary>
		/// Populating is deferred one frame so the results view just pushed can finish setting up
		/// its listeners first.
		/// </summary>
		private IEnumerator WaitFrameThenConfigResultsScreen(MatchModel match)
		{ 
			yield return null;
            populateResultsScreenSignal.Dispatch(match);
		}

		private void OnShowResultsScreenWithRewards(ResultsScreenSignalParams results)
		{
			// Same push as OnShowResultsScreen. Only the deferred populate step differs.
			uiView.navigationController.PushView(UINavigationController.ViewByViewId(ViewId.RESULTS), false);
			StartCoroutine(WaitFrameThenConfigResultsScreenWithRewards(results));			
		}

		private IEnumerator WaitFrameThenConfigResultsScreenWithRewards(ResultsScreenSignalParams results)
		{ 
			yield return null;
            // The match data is populated before the rewards, so the rewards signal finds a screen
            // that already holds the match.
            populateResultsScreenSignal.Dispatch(results.match);
			populateResultsScreenMatchRewardsSignal.Dispatch(results);
		}


        private void OnHideResultsScreen()
        {
			// Pops only when RESULTS is on top, so a hide arriving on another screen is ignored.
			if (uiView.navigationController.TopViewMeta().name == UINavigationController.ViewByViewId(ViewId.RESULTS).name)
				uiView.navigationController.PopView();
        }

        private void OnShowMatchStatsScreen(MatchModel match)
        {
            uiView.navigationController.PushView(UINavigationController.ViewByViewId(ViewId.MATCH_STATS), false);
            StartCoroutine(WaitFrameThenConfigMatchStatsScreen(match));
        }

        private IEnumerator WaitFrameThenConfigMatchStatsScreen(MatchModel match)
        { 
            yield return null;
            populateMatchStatsScreenSignal.Dispatch(match);
        }

        private void OnHideMatchStatsScreen()
        {
            // Unlike OnHideResultsScreen, this does not check the top entry, so it pops whatever
            // view is on top.
            uiView.navigationController.PopView();
        }

        private void OnCustomMatch()
        {
            // The custom match screen is opened as a modal through the navigation service.
            navigationService.PushModalView(ViewId.MATCHCUSTOM);
        }

        private void OnMatchSet(MatchVO match)
        {
            // Passing true hides the profile panel when the match scene starts loading, and the
            // HUD is hidden as well.
            SetMatchUI(true);
            setHudVisibleStateSignal.Dispatch(false);

            // Coming from results, the results modal is closed. Any screen other than MATCHHUD
            // resets to main and pushes the HUD, and if the HUD is already on top nothing changes.
            var topMeta = navigationService.GetTopViewMeta();

            if (topMeta.name == UINavigationController.ViewIdToViewName(ViewId.RESULTS))
            {
                navigationService.PopModalView();
            }
            else if (topMeta.name != UINavigationController.ViewIdToViewName(ViewId.MATCHHUD))
            {
                navigationService.PopToMainAndPushView(ViewId.MATCHHUD);  
            }
        }

        /// <summary>
        /// The argument is inverted, so the profile is shown only when no match is active. For
        /// example, SetMatchUI(true) calls SetUserProfile(false).
        /// </summary>
        private void SetMatchUI(bool matchActive)
        {
            SetUserProfile(!matchActive);
        }

        private void OnEnterCampaign()
        {
            navigationService.PushModalView(ViewId.PVE);
        }

        #endregion

        #region UI Handling Signal Callbacks

        private void OnHudEnabledStateChange(bool active)
        {
            // During the first-time user flow, HUD changes leave the profile alone. Otherwise the
            // profile shows while the HUD is off and hides while it is on.
            if (!Ftue.isFtueFlow)
                SetMatchUI(active);
        }

	    /// <summary>
	    /// Follows the visibility signal that UINavigationController sends after each push and
	    /// removal, based on the new top entry's back button setting.
	    /// </summary>
	    private void OnBackButtonVisibleChange(bool active)
	    {
		    uiView.backButton.SetActive (active);
	    }


        private void OnUserProfileVisibleChange(bool visible)
        {
            SetUserProfile(visible);
        }

        /// <summary>
        /// Runs as a coroutine so the reward window gets the one-frame wait it needs before it is
        /// filled.
        /// </summary>
        private void ShowRewardScreen(string id, long quantity)
        {
            StartCoroutine(ShowRewardScreenCoroutine(id, quantity));
        }

        /// <summary>
        /// Pushes REWARDS only when it is missing or inactive, then waits a frame for its mediator
        /// to exist (also for a further reward of the same frame). Each further reward is added to
        /// the same window.
        /// </summary>
        IEnumerator ShowRewardScreenCoroutine(string id, long quantity)
        {

            var existingWindow = UINavigationController.ViewByViewId (ViewId.REWARDS);
            if (existingWindow.view == null || !existingWindow.view.active)
            {
                // The push goes through navigationService with animation, and the parent is left
                // as INVALID.
                navigationService.PerformNavigationOperation <MultipleRewardsView>(new UINavigationInfo( UINavigationOperationType.PUSH , ViewId.REWARDS , animated : true , parentViewId: ViewId.INVALID ) );
            }
            yield return null;
            

            // The mapping is read again after the frame because the push may have only just built
            // the view and stored it in meta.view.
            MultipleRewardsMediator rewardsMediator = UINavigationController.ViewByViewId (ViewId.REWARDS).view.GetComponent<MultipleRewardsMediator>();

            // The headline key is set again on every reward before the product is added to the
            // grid.
            rewardsMediator.view.SetRewardName("PURCHASE_WINDOW_HEADLINE");

            rewardsMediator.AddProductToGrid(id,quantity);
        }

        #endregion
        
        /// <summary>
        /// Unity calls this when the application gains or loses focus. During the first-time user
        /// flow it returns at once.
        /// </summary>
        void OnApplicationFocus(bool isFocused)
        {
            if (Ftue.isFtueFlow)
                return;

            if(isFocused)
            {
            }
        }
    }
    
}
