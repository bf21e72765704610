/*
 * Watches a scroll view each frame. When the view comes to rest with its vertical clip offset
 * right at the refresh threshold, it stops the spring, dispatches the pull-to-refresh signal and
 * shows the refresh texture. The refresh stays in progress, and checking stops, until
 * contentRefreshInProgress is set false again, which OnEnable does.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UIScrollViewPullToRefresh : View
    {
        public UIScrollView scrollView;

        public UITexture pullToRefreshTexture;

        private bool _contentRefreshInProgress = false;
        private bool _animatingToPullToRefresh = false;


        public float constraintForRefresh = 225f;
        public float constraintHeight = 0.001f;
        public float cooldownPeriod = 0.3f;

        [Inject]
        public PullToRefreshStartedSignal pullToRefreshStartedSignal { get; set; }


        #region Properties		
        public bool animatingToPullToRefresh
        {
            get
            { 
                return _animatingToPullToRefresh; 
            }
            set
            {
                if (_animatingToPullToRefresh == value)
                    return;

                _animatingToPullToRefresh = value;
            }
        }
            
        /// <summary>
        /// The setter shows or hides the refresh texture to match, and does nothing when the value
        /// is unchanged.
        /// </summary>
        public bool contentRefreshInProgress
        {
            get
            {
                return _contentRefreshInProgress;
            }			
            set
            {
                if (_contentRefreshInProgress == value)
                    return;
						
                _contentRefreshInProgress = value;
					
                if (pullToRefreshTexture != null)
                {
                    pullToRefreshTexture.gameObject.SetActive(_contentRefreshInProgress);
                }
            }
        }

        #endregion

        protected override void Awake()
        {
            base.Awake();

            // A child UITexture is looked up only when no texture was assigned. An assigned
            // texture is kept.
            if (pullToRefreshTexture == null)
            {
                pullToRefreshTexture = GetComponentInChildren<UITexture> ();
            }
            // The texture starts hidden until a refresh begins.
            if (pullToRefreshTexture != null)
            {
                pullToRefreshTexture.gameObject.SetActive(false);
            }
        }

        protected void OnEnable()
        {
            contentRefreshInProgress = false;
            _animatingToPullToRefresh = false;
        }

        void LateUpdate()
        {			
            if (contentRefreshInProgress)
                return;
				
            // find current pull height
            float verticalPullHeight = scrollView.panel.clipOffset.y;
				
            if (!scrollView.canMoveVertically)
                verticalPullHeight = 0;
				
            // pull down
            if (scrollView.currentMomentum.magnitude < 0.00001)
            {					
                // The band is (constraintForRefresh - constraintHeight, constraintForRefresh].
                // With the defaults that means above 224.999 and at most 225, so only an offset
                // resting right at the threshold triggers. When vertical movement is off, the
                // height is 0 and never falls in the band.
                if (verticalPullHeight <= constraintForRefresh && verticalPullHeight > constraintForRefresh - constraintHeight)
                {
                    // Any spring animation on the panel is stopped before the refresh is reported.
                    scrollView.DisableSpring();						
                    pullToRefreshStartedSignal.Dispatch();

                    contentRefreshInProgress = true;
                    _animatingToPullToRefresh = false;
                }				
            }
            else
            {
                contentRefreshInProgress = false;
            }
        }
    }

}
