/*
 * Holds the collapsible table that ShopBoostTableControllerMediator fills with shop products.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class ShopBoostTableController : View
    {
        public CollapsibleTableView tableView;
        public bool refreshEveryTime = true;
    }
}
