/*
 * Holds the collapsible table that ShopFeaturedCollapsibleTableControllerMediator fills, plus a
 * refresh flag that defaults to true.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class ShopFeaturedCollapsibleTableController : View
	{
        public CollapsibleTableView tableView;

        public bool refreshEveryTime = true;
    }
}
