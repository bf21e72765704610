/*
 * Lists invasion cells inside a container. Display rebuilds in one call: it clears the container,
 * lets the data source add cells, and asks a UIGrid on the container, if there is one, to
 * reposition. UnlockInvasion finds the cell whose cellInfo.matchId equals the given id and calls
 * its Unlock.
 */
using UnityEngine;
using System;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class InvasionListView : View
	{
		public LocalizedLabel titleLocalizedLabel;
		public InvasionListViewDataSource listViewDataSource;
		public GameObject invasionContainer;

		public InvasionListView()
		{
		
		}
		
		public virtual void Display()
		{
			GameObjectUtil.DestroyAllChildren(invasionContainer.transform);
			listViewDataSource.ConfigureList(invasionContainer);
            // repositionNow makes the UIGrid lay out its children on its next update, once the new
            // cells exist.
            if (invasionContainer.GetComponent<UIGrid>() != null)
            {
                invasionContainer.GetComponent<UIGrid>().repositionNow = true;
            }
		}
		
		public void UnlockInvasion(string matchId, bool unlock)
		{
            InvasionCellView invasionCellView = listViewDataSource.GetView().Find(cell =>
            {
                return cell.cellInfo.matchId.Equals(matchId);
            });
            
            invasionCellView.Unlock();
		}
	}
}
