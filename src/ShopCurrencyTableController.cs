/*
 * Holds the collapsible table that ShopCurrencyTableControllerMediator fills, plus a refresh flag
 * that defaults to true.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class ShopCurrencyTableController :  View
	{
        public CollapsibleTableView tableView;
		public bool refreshEveryTime = true;
	}
}
