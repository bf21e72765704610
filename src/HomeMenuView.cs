/*
 * Holds the home menu's button references and lays the menu out against the main view. The
 * mediator calls Init once with the current unit, which also runs OnPresenting, and then calls
 * OnPresenting again on every presentation. In play mode, OnPresenting anchors the menu, its
 * button container and the garage input area to the main view. It applies the stored unit to the
 * garage scene only the first time, switches the scene to HQ mode and activates the user profile
 * view.
 */
using UnityEngine;

using strange.extensions.mediation.impl;

namespace RalveZa {
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(AnimatedPresentableView))]
	public class HomeMenuView : View
    {
        [Header("MainMenu")]

        public DefaultButtonView battlesButton;
        public DefaultButtonView dravavikUpgradesButton;
        public DefaultButtonView unitUpgradesButton;

        [Header("Buttons")]
        public UIWidget buttonsContainer;
        public HexagonButtonView settingsButton;
        public HexagonButtonView leaderboardsButton;
        public HexagonButtonView achievementsButton;
        public HexagonButtonView dailyQuestsButton;      
        public HexagonButtonView facebookButton;  
        
        [Header("Garage Scene", order=0)]
        public GarageSceneInputView garageInputView;

        
        private BasePresentableView _presentableView;
        /// <summary>
        /// Looked up lazily on the same GameObject and cached after the first non-null result.
        /// </summary>
        public BasePresentableView presentableView {
            get {
                if (_presentableView == null) {
                    _presentableView = GetComponent<BasePresentableView>();
                }
                return _presentableView;
            }
        }

        private UIWidget _widget;
        /// <summary>
        /// Cached the same way; RequireComponent guarantees that a UIWidget exists.
        /// </summary>
        public UIWidget widget {
            get {
                if (_widget == null) {
                    _widget = GetComponent<UIWidget>();
                }
                return _widget;
            }
        }    

		private ComponentedUnitModel dravavikUnit;
		/// <summary>
		/// Set after the first OnPresenting, so later presentations leave whatever unit the garage
		/// scene already shows.
		/// </summary>
		private bool initialDravavikSet;
			

		public void Init(ComponentedUnitModel currentDravavikUnit) {
			dravavikUnit = currentDravavikUnit;
			OnPresenting();
		}

        public void OnPresenting() {

            // Anchoring relies on views registered with the runtime navigation controller, so it
            // only runs in play mode.
            if (Application.isPlaying) {
                
				UIViewControllerMetaData viewData = UINavigationController.ViewByViewId(ViewId.MAINVIEW);

				// The menu widget gets offsets 40, 40, -40 and -170 from the main view, while the
				// button container and garage input area fill it with zero offsets.
				widget.SetAnchor( viewData.view.gameObject, 40, 40, -40, -170 );
                buttonsContainer.SetAnchor( viewData.view.gameObject, 0, 0, 0, 0 );

				garageInputView.GetComponent<UIWidget>().SetAnchor( viewData.view.gameObject, 0, 0, 0, 0 );              
            }


            GarageSceneView garageSceneView = UIScenePrefabRefs.instance.garageSceneView;
          
            if (!initialDravavikSet) { // ignores updates after initial assignment
                garageSceneView.SetCurrentDravavik( dravavikUnit, forceUpdate: false );
                initialDravavikSet = true;
            }

			garageSceneView.EnterHqMode();

			// The user profile view is looked up by ViewId and its GameObject activated on every
			// presentation.
			var userProfileMetaData = UINavigationController.ViewByViewId( ViewId.USER_PROFILE );
			var userProfileView = userProfileMetaData.view.GetComponent<UserProfileView>();
			userProfileView.gameObject.SetActive( true );

        }
    }
}
