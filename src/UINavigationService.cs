/*
 * Turns navigation signals into operations on the current UINavigationController. PostConstruct
 * subscribes handlers to the generic navigation signals, the go-to shortcuts, the back button and
 * the hide-loading-screen signal. Most handlers end in PerformNavigationOperation, which resolves
 * view metadata by name or id and calls pop, pop-to, push or a modal variant on the controller.
 * The go-to shortcuts pop to the main view and then push their target.
 * SetCurrentNavigationController must be called first: without a controller, operations log and
 * return null.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace RalveZa
{
	public class UINavigationService : INavigationService
	{
		/// <summary>
		/// Null until SetCurrentNavigationController runs; GetTopViewMeta, IsViewOnStack,
		/// PopModalView and DeepLink use it without a null check.
		/// </summary>
		private UINavigationController navController;
		
		// Regular injections

		[Inject(GameSceneInjection.MAIN_INJECTION_BINDER)]
		public ICrossContextInjectionBinder injectionBinder{ get; set; }

		[Inject]
		public UINavigationSignal uiNavigationSignal { get; set; }
		
		[Inject]
		public UINavigationInfoSignal uiNavigationInfoSignal { get; set; }

        [Inject]
        public HideLoadingScreenSignal hideLoadingScreenSignal { get; set; }

		[Inject]
		public GoToBattlesMenuSignal goToBattlesMenuSignal { get; set; }
		
		[Inject]
		public GoToCampaignSignal goToCampaignSignal { get; set; }

		[Inject]
		public GoToHQMenuSignal goToHQMenuSignal { get; set; }
		
		[Inject]
		public GoToGarageSignal goToGarageSignal { get; set; }
		
		[Inject]
		public GoToFTUESignal goToFTUESignal { get; set; }
		
		[Inject]
		public GoToDailyQuestSignal goToDailyQuestSignal { get; set; }
		
		[Inject]
		public GoBackButtonSignal goBackButtonSignal { get; set; }

        public bool backButtonCommandEnabled { get; set; }

        [PostConstruct]
		public void PostConstruct()
		{
            backButtonCommandEnabled = true;

			RegisterListeners();
		}

		private void RegisterListeners()
		{
			uiNavigationSignal.AddListener( OnNavigationSignal );
			uiNavigationInfoSignal.AddListener( OnNavigationInfoSignal );
			goToBattlesMenuSignal.AddListener( OnReturnToBattlesMenu );
			goToHQMenuSignal.AddListener( OnReturnToHQ );
			goToGarageSignal.AddListener( OnReturnToGarage );
			goToCampaignSignal.AddListener( OnReturnToCampaign );
			goToFTUESignal.AddListener( OnReturnToFTUE );
			goBackButtonSignal.AddListener( OnGoBack );
			hideLoadingScreenSignal.AddListener( OnHideLoadingScreen );
			goToDailyQuestSignal.AddListener( OnGoToDailyQuest );
		}
		
		private void OnNavigationSignal( UINavigationOperationType operationType, ViewId viewId, bool animated )
		{
			PerformNavigationOperation<Component>( operationType, viewId, animated );
		}

		private void OnNavigationInfoSignal( UINavigationInfo info )
		{
			PerformNavigationOperation<Component>( info );
		}
		
		private void OnReturnToBattlesMenu()
		{
			PopToMainAndPushView( ViewId.BATTLESMENU );
		}
		
		private void OnReturnToHQ()
		{
			PopToMainAndPushView( ViewId.HEADQUARTERS );
		}
		
		private void OnReturnToGarage()
		{
			PopToMainAndPushView( ViewId.CEOGARAGE );
		}
		
		private void OnReturnToCampaign()
		{
			PopToMainAndPushView( ViewId.PVE );
		}

		private void OnReturnToFTUE()
		{
			PopToMainAndPushView( ViewId.FTUE_INTRO );
		}
		
		private void OnGoBack()
		{
			// Back pops the top modal with animation; no view id is needed because PopModal
			// decides which view is removed.
			PerformNavigationOperation<Component>( UINavigationOperationType.POPMODAL, ViewId.INVALID, true );
		}

		private void OnGoToDailyQuest()
		{
			PopToMainAndPushView( ViewId.DAILY_QUEST );
		}

        /// <summary>
        /// Clears the overlay on the match HUD if that view is registered; the presentable must be
        /// a MatchHudPresentableView, or the cast throws InvalidCastException.
        /// </summary>
        private void OnHideLoadingScreen()
        {
            var viewMeta = UINavigationController.ViewByViewId( ViewId.MATCHHUD );
            if( viewMeta != null )
            {
                MatchHudPresentableView matchHughView = (MatchHudPresentableView)(object)viewMeta.presentable;
                matchHughView.SetOverlayActive( false );
            }
        }

        public UIViewControllerMetaData GetTopViewMeta()
        {
            return navController.TopViewMeta();
        }

        public bool IsViewOnStack( ViewId viewId )
        {
            // The stack is searched by view name, so the id is converted first.
            return navController.IsViewOnStack( UINavigationController.ViewIdToViewName( viewId ) );
        }

		public UINavigationController GetCurrentNavigationController()
		{
			return navController;
		}

		/// <summary>
		/// Replacing the controller logs both; passing the current one again returns early without
		/// re-injecting. A new controller is injected before use.
		/// </summary>
		public void SetCurrentNavigationController(UINavigationController navigationController)
		{
			if( this.navController != null )
			{
				Logger.Debug( "Current navigation controller: " + navController.ToString() + " is being replaced by: " + navigationController.ToString() );
			}

			if( this.navController == navigationController )
			{
				Logger.Debug( "Setting the same current navigation controller: " + navController.ToString() );
				
				return;
			}

			this.navController = navigationController;

			// Use regular injection in this context
			injectionBinder.injector.Inject( this.navController );
		}

		// Private methods
		private T PerformNavigationOperation<T>( UINavigationOperationType operationType, ViewId viewId, bool animated ) where T:Component
		{
			UINavigationInfo info = new UINavigationInfo();
			info.operationType = operationType;
			info.viewId = viewId;
			info.animated = animated;
			
			return PerformNavigationOperation<T>( info );
		}

		/// <summary>
		/// Resolves metadata by viewName when set, otherwise by viewId unless it is INVALID, and
		/// leaves it null if neither applies. PUSH and PUSHMODAL dereference that metadata, so the
		/// info must name a registered view; POPMODAL uses the metadata PopModal returns. Push and
		/// modal operations return the view's T component, while POP, POPTO and unknown types
		/// return null.
		/// </summary>
		public T PerformNavigationOperation<T>( UINavigationInfo info ) where T:Component
		{
			if( navController == null )
			{
				Logger.Debug( "Current navigation controller is null, try calling SetCurrentNavigationController() before sending a signal" );
				return null;
			}

			UIViewControllerMetaData viewMeta = null;
			
			if( !string.IsNullOrEmpty( info.viewName ) )
			{
				viewMeta = UINavigationController.ViewByName( info.viewName );
			}
			else if( info.viewId != ViewId.INVALID )
			{
				viewMeta = UINavigationController.ViewByViewId( info.viewId );
			}
			
			DebugNavigationSignals( info.operationType + " : " + info.viewId + " : " + info.animated + " : " + (viewMeta != null ? viewMeta.name : "NULL_META") );
			
			switch( info.operationType )
			{
			case UINavigationOperationType.POP:
				navController.PopView( info.animated );
				return null;
				
			case UINavigationOperationType.POPTO:
				navController.PopToView( viewMeta, info.animated );
				return null;
				
			case UINavigationOperationType.PUSH:
				navController.PushView( viewMeta, info.animated, info.parentViewId, false );
				return viewMeta.view.GetComponent<T>();
				
			case UINavigationOperationType.PUSHMODAL:
				navController.PushModal( viewMeta, info.animated, true );
				return viewMeta.view.GetComponent<T>();
				
			case UINavigationOperationType.POPMODAL:
				viewMeta = navController.PopModal( info.animated, true );
				return viewMeta.view.GetComponent<T>();
				
			default:
				return null;
			}
		}

		public void PushModalView( ViewId viewId )
		{
			uiNavigationSignal.Dispatch( UINavigationOperationType.PUSHMODAL, viewId, true );
		}

        /// <summary>
        /// Looks the view up by id after the dispatch and returns its TView component, or null if
        /// it has none.
        /// </summary>
        public TView PushModalView<TView>( ViewId viewId ) where TView:Component
        {
            PushModalView( viewId );

            return UINavigationController.ViewByViewId( viewId ).view.GetComponent<TView>();
        }

        public void PopModalView()
        {
            navController.PopModal( true, true );
        }

        /// <summary>
        /// The pop to the main view runs directly, while the push goes through the navigation
        /// signal so its listener performs it.
        /// </summary>
        public void PopToMainAndPushView( ViewId viewId )
		{
			PerformNavigationOperation<Component>( UINavigationOperationType.POPTO, ViewId.MAINVIEW, true );
			uiNavigationSignal.Dispatch( UINavigationOperationType.PUSH, viewId, true );

            UINavigationController.ViewByViewId( viewId ).view.GetComponent<Component>();
		}

		public void DeepLink(string path)
		{
			ParseAppPath (path);
		}

		private bool ParseAppPath(string path)
		{
			if (path.Contains("app://") == false)
			{
				return false;
			}

			path = path.Replace("app://", string.Empty);

			var split = path.Split(new char[]{'/'});
			if (split.Length == 0)
			{
				return false;
			}

			if (navController.controllerMetaDictionary.ContainsKey(split[0]) == false)
			{
				return false;
			}

			var viewName = split[0];
			UIViewControllerMetaData viewMeta = UINavigationController.ViewByName(viewName);

			navController.PushView(viewMeta, true, ViewId.INVALID, false);

			if (split.Length == 1)
			{
				return true;
			}

			var routeParams = new List<string>();
			for (int i=1; i < split.Length; i++)
			{
				routeParams.Add (split[i]);
			}

			// view setup
			{
				// Route parameters are passed only when the pushed view has a NavigationRoutable
				// component; otherwise they are dropped.
				var targetComponent = viewMeta.view.GetComponent<NavigationRoutable>();

				if ( targetComponent != null )
				{
					targetComponent.InitWithRouteParams( routeParams );
				}
			}

			return true;
		}

		/// <summary>
		/// The body is empty, so the messages built for it are not output.
		/// </summary>
		private void DebugNavigationSignals( string msg )
		{
		}
	}
}
