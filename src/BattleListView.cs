/*
 * A scrolling list of battle cells built by its data source. Display rebuilds the grid over three
 * frames while the panel is hidden: old cells are destroyed, the data source creates new cells,
 * focus buttons are collected, the grid is repositioned, and then the panel is shown. SetNudged
 * finds a cell by match id; BattlesMenuMediator passes it as the callback for a nudge
 * notification.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;


namespace RalveZa
{
	public class BattleListView : View
	{
		public LocalizedLabel titleLocalizedLabel;
		public UIScrollView scrollView;
		public UIGrid grid;
        private UIFocusContainer focusContainer;
        public BattlesListViewDataSource listViewDataSource;

		public BattleListView()
		{

		}
		
		public virtual void Display()
		{
			StartCoroutine(DisplayCoroutine());
		}
		
		public IEnumerator DisplayCoroutine()
		{
            // Disable list while repositioning
		    scrollView.panel.alpha = 0;
            scrollView.ResetPosition();
            GameObjectUtil.DestroyAllChildren(grid.transform);


			// Unity's Destroy takes effect at the end of the frame, so waiting one frame keeps the
			// old cells out of the new layout and out of the focus list.
			yield return null;
            listViewDataSource.ConfigureList(grid.gameObject);

            // The focus container is added on the first display only and reused after that.
            if (focusContainer == null)
            {
                focusContainer = grid.gameObject.AddComponent<UIFocusContainer>();
            }

            focusContainer.focusButtons.Clear();
            // Collected after ConfigureList so the new cells' buttons are included.
            focusContainer.focusButtons = new List<UIButtonFocused>(this.GetComponentsInChildren<UIButtonFocused>());

            yield return null;

		    grid.Reposition ();
            
		    scrollView.disableDragIfFits = true;

            yield return null;

            // Enable list once repositioning is complete
            scrollView.ResetPosition();
            scrollView.panel.alpha = 1;
		}
		
		/// <summary>
		/// Hiding on disable means the next Display also starts from a hidden panel.
		/// </summary>
		protected void OnDisable()
		{
			scrollView.panel.alpha = 0;
		}

        public void SetNudged(MatchVO match, bool nudged)
        {
            if (match == null)
                return;

            // The match is found by comparing match_id with each cell's matchId. If no cell
            // matches, nothing changes.
            BattleCellView matchView = listViewDataSource.GetView().Find(cell =>
            {
                return cell.matchId.Equals(match.match_id);
            });

            if (matchView != null)
            {
                matchView.SetNudged(nudged, 1f);
            }
        }
    }
}
