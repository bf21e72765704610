/*
 * A generic grid list that centers on one cell and selects the cell it centers on; TData is the
 * cell's data type. Display destroys the old children, waits a frame, lets the data source build
 * cells, and hooks the center callback. After the grid is repositioned and another frame passes,
 * it recenters, or on the first display centers on a middle child, and then shows the panel.
 * OnCenter selects the CellView<TData> on the centered object.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class CenteredGridListView<TData> : View
	{
		public UIScrollView scrollView;
		public UIGrid grid;
		public UICenterOnChild centerOnChild;
		public IListViewDataSource listViewDataSource;
		
		protected bool centered = false;
		
		public CenteredGridListView()
		{
		
		}
		
		public virtual void Display()
		{			
			StartCoroutine(DisplayCoroutine());
		}
		
		private IEnumerator DisplayCoroutine()
		{
			GameObjectUtil.DestroyAllChildren(grid.transform);
            // need to wait for Destroy to do its thing
            yield return null;
			listViewDataSource.ConfigureList(grid.gameObject);
			// Removed before adding so repeated displays keep a single handler; also removed in
			// OnDisable.
			centerOnChild.onCenter -= OnCenter;
			centerOnChild.onCenter += OnCenter;
			
			
			grid.Reposition ();
			
			yield return null;
			
			// After the first display, later displays recenter on the current target. The flag is
			// never cleared in this class.
			if(centered)
			{
				centerOnChild.Recenter();
			}
			else
			{
                List<Transform> children = grid.GetChildList();
                // With no children nothing is centered, but the flag is still set.
                if (children.Count > 0)
                {
    				// For 6 children the index is 2, for 4 it is 1, for 3 it is 0, and for 1 or 2
    				// it is 0.
    				int index = children.Count > 2 ? (children.Count / 2 - 1) : 0;  
                    centerOnChild.CenterOn(children[index]);
                }
				centered = true;
			}

			scrollView.panel.alpha = 1;
		}
		
		protected virtual void OnDisable()
		{
			centerOnChild.onCenter -= OnCenter;
			scrollView.panel.alpha = 0;
		}
		
		protected virtual void OnCenter(GameObject centerTargetObj)
		{
			// An object without a CellView<TData> gives null, which SetSelectedCellView ignores.
			CellView<TData> cellView = (CellView<TData>)centerTargetObj.GetComponent<CellView<TData>>();
			
			SetSelectedCellView(cellView);
		}
		
		public void SetSelectedCellView(CellView<TData> cellView)
		{
			if (cellView != null)
			{
				cellView.Select();
			}
		}
	}
}
