using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The list of PvP maps in battle creation: its data source builds one cell per map into the
	/// map container.
	/// </summary>
	public class MapListView : View
	{
		public LocalizedLabel titleLocalizedLabel;
		public MapsListViewDataSource listViewDataSource;
		public GameObject mapContainer;

		/// <summary>
		/// Rebuilds the cells from the data source's current data.
		/// </summary>
		public virtual void Display()
		{
			GameObjectUtil.DestroyAllChildren(mapContainer.transform);
			listViewDataSource.ConfigureList(mapContainer);

			UIGrid grid = mapContainer.GetComponent<UIGrid>();
			if (grid != null)
			{
				grid.repositionNow = true;
			}
		}
	}
}
