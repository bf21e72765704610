/*
 * Drives the leaderboard screen's widgets: it clears rows, resets scrolling, lays out the list
 * from its data source and turns on row images one at a time. isRefreshing, set through
 * SetRefreshState, shows a spinner and disables the tab colliders and scrolling. Display clears it
 * again before rebuilding the list.
 */
using strange.extensions.mediation.impl;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
	public class LeaderboardView : View
	{

		public UILabel leaderboardName;

        public UILabel leaderboardUnavailable;

		public InputDetectable backgroundInputDetectable;

		// Prefabs
		public UIGrid gridView;
		public UIScrollView scrollView;
		public GameObject refreshIndicator;
		
		// Tabs
		public InputDetectable globalInputDetectable;
		public InputDetectable friendsInputDetectable;
		public InputDetectable allianceInputDetectable;

        public UIToggle globalToggle;
        public UIToggle friendsToggle;

        public LeaderboardListViewDataSource dataSource;

        // Prevent refresh and scrolling while refreshing
        public bool isRefreshing;

		protected override void Awake ()
		{
			base.Awake ();

			// Anchor this view to HQMenu so it stays above header and footer but below
			// cross promo
            GetComponent<UIWidget>().SetAnchor(UINavigationController.ViewByViewId(ViewId.MAINVIEW).view.gameObject, 0, 0, 0, 0);
		}

		protected void OnEnable()
		{
			RemoveAllScores();
			// by default we show global leaderboard
			ActivateGlobalLeaderboard();
            StartCoroutine(InitToggles());
		}

        protected IEnumerator InitToggles()
        {
            yield return null;
            globalToggle.value = true;
            friendsToggle.value = false;
        }
		
		/// <summary>
		/// Destroys the grid's row objects and also clears the data source's view, so rows from the
		/// previous tab do not linger.
		/// </summary>
		public void RemoveAllScores()
		{
			GameObjectUtil.DestroyAllChildren(gridView.transform);
            dataSource.GetView().Clear();
 		}
		
		public void ActivateGlobalLeaderboard()
		{
			scrollView.ResetPosition ();
         }
		
		public void ActivateFriendsLeaderboard()
		{
			scrollView.ResetPosition ();
        }
		
		public void ActivateAllianceLeaderboard()
		{
            scrollView.ResetPosition ();
        }
		
		public void Display()
		{
			StartCoroutine(DisplayCoroutine());
		}
		
		private IEnumerator DisplayCoroutine()
		{
			// Input and scrolling come back before layout starts, which lets a later refresh
			// request be made.
			SetRefreshState(false);
			yield return null;
			
			dataSource.ConfigureList(gridView.gameObject);

            gridView.Reposition();

			// Each yield lets one frame pass between clearing the refresh state, laying out the
			// grid and revealing the panel.
			yield return null;
			
			scrollView.panel.alpha = 1f;
		
			List<Transform> children = gridView.GetChildList();
			foreach (Transform child in children)
			{
				// The coroutine spans several frames, so it stops as soon as the view is disabled,
				// the grid is inactive or a child has been destroyed meanwhile.
				if (!enabled || !gridView.gameObject.activeSelf || child == null)
				{
					break;
				}
				
				LeaderboardScoreCellView cell = child.GetComponent<LeaderboardScoreCellView>();
			
				// Only cells whose image loader is still off are switched on, with 0.15 s between
				// them. For example, 10 such cells take about 1.5 s.
				if (!cell.imageLoading.enabled)
				{
					cell.imageLoading.enabled = true;
					yield return new WaitForSeconds(0.15f);
				}
			}
		}
		
		public void SetRefreshState(bool refreshState)
		{
			isRefreshing = refreshState;
			refreshIndicator.SetActive(isRefreshing);
			globalInputDetectable.GetComponent<BoxCollider>().enabled = !isRefreshing;
			friendsInputDetectable.GetComponent<BoxCollider>().enabled = !isRefreshing;
			allianceInputDetectable.GetComponent<BoxCollider>().enabled = !isRefreshing;
			scrollView.enabled = !isRefreshing;
		}
	}
}
