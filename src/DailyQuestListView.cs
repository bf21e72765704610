/*
 * Rebuilds a grid of quest cells from dataSource and centres the row horizontally.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class DailyQuestListView : View
	{

		public LocalizedLabel titleLocalizedLabel;
		public UIGrid grid;

		public DailyQuestListViewDataSource dataSource;

		public virtual void Display()
		{

			StartCoroutine(DisplayGrid());


		}

		/// <summary>
		/// Does nothing without a grid. It waits a frame after clearing before the data source
		/// refills the grid, and another after Reposition before reading childCount.
		/// </summary>
		public IEnumerator DisplayGrid()
		{
			// If there is a previous grid, remove children
			if(grid != null)
			{
				GameObjectUtil.DestroyAllChildren(grid.transform);

				yield return null;

				dataSource.ConfigureList(grid.gameObject);
				grid.Reposition ();

				yield return null;
				// Example: 3 cells 200 wide give x = -(2 * 200 / 2) = -200, and y is kept.
				grid.transform.localPosition = new Vector3 (- ((grid.transform.childCount - 1) * grid.cellWidth / 2), grid.transform.localPosition.y);
			}
				
		}
			
	}
}
