/*
 * View for the info bar, holding back, unit directory and shop buttons and the profile image. In
 * play mode, its Awake anchors it to the main view with zero offsets and fixes its height at 200.
 */
using strange.extensions.mediation.impl;
using UnityEngine;


namespace RalveZa {
    [RequireComponent(typeof(UIWidget))]
    [RequireComponent(typeof(AnimatedPresentableView))]
    public class InfoBarView : View {

        [Header("Back Button")]
        public HexagonButtonView backButton;

        [Header("Other Buttons")]
        public HexagonButtonView unitDirectoryButton;

        [Header("Profile And Shop")]
        public PlayerProfileImageView profileImageView;
        public HexagonButtonView shopButton;
     
        private AnimatedPresentableView _presentableView;
        /// <summary>
        /// Cached after the first GetComponent call; RequireComponent keeps the
        /// AnimatedPresentableView present.
        /// </summary>
        public AnimatedPresentableView presentableView {
            get {
                if (_presentableView == null) {
                    _presentableView = GetComponent<AnimatedPresentableView>();
                }
                return _presentableView;
            }
        }

        private UIWidget _widget;
        public UIWidget widget {
            get {
                if (_widget == null) {
                    _widget = GetComponent<UIWidget>();
                }
                return _widget;
            }
        }

        protected override void Awake() {
			// Skipped in edit mode, because the main view comes from the runtime navigation
			// controller.
			if (Application.isPlaying) {

				UIViewControllerMetaData viewData = UINavigationController.ViewByViewId( ViewId.MAINVIEW );

				widget.SetAnchor( viewData.view.gameObject, 0, 0, 0, 0 );

				widget.height = 200;
			}
        }
    }
}
