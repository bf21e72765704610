/*
 * Fetches the "shop_boost" product entries each time the component is enabled and shows them as
 * one table section, one entry per row index. On a successful response, each entry gets a sort key
 * from the catalog's pack quantity. The entries are then stored in ascending key order and the
 * table is flagged for layout. The overrides below answer the table's queries: the row count comes
 * from the stored list, each cell is filled from the entry at its row, and the cells per row come
 * from the container width and the 500 and 600 cell widths set on the section.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    public class ShopBoostTableViewController : TableViewController
    {
        /// <summary>
        /// Starts empty, so the table reports zero items until a successful response replaces it.
        /// </summary>
        private List<ProductEntryVO> items = new List<ProductEntryVO>();
        
        [Inject]
        public IProductService productService { get; set; }
        
        [Inject]
        public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

        private const int _tableViewPadding = 0;
        /// <summary>
        /// Stays -1 until the first width calculation, then holds the container width minus the
        /// padding, truncated to an int.
        /// </summary>
        private int _tableViewWidth = -1;
        
        public void OnEnable ()
        {
            // Runs again on every enable, so the list is fetched and sorted again each time the
            // component is enabled.
            this.productService.RequestProductEntry(null, "shop_boost", this.OnShopEntryRetrieved);
        }

        /// <summary>
        /// A failed request leaves the list as it was.
        /// </summary>
        private void OnShopEntryRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {
            if (!success)
            {
                return;
            }

            CatalogVO<ProductVO> catalog = this.productCatalogData.GetData();

            Dictionary<string, int> sortingTable = new Dictionary<string, int>();
            // Entries that share a name share one key, so the later entry's value applies to both
            // of them.
            foreach (ProductEntryVO entryToProduct in productResponse.items)
            {
                // Each entry starts at the 1000000000 fallback, and each record in the loop below
                // replaces the previous value, so the last record decides the key. Records with
                // catalog pack quantities 10 and then 25 give 25. If the last record's id is
                // missing from the catalog, the key is 1000000000.
                sortingTable[entryToProduct.name] = 1000000000;
                foreach (ProductRecordVO record in entryToProduct.product_records)
                {
                    // The catalog's keyedItems keys are checked before indexing, so an id absent
                    // from the catalog does not throw.
                    if (catalog.keyedItems.Keys.Contains(record.id))
                    {
                        ProductVO product = catalog.keyedItems[record.id];
                        int packQuantity = product.pack_quantity;
                        sortingTable[entryToProduct.name] = packQuantity;
                    }
                    else
                    {
                        sortingTable[entryToProduct.name] = 1000000000;
                    }
                }
            }
    
            // The response list is taken as is and then replaced by a sorted copy; OrderBy is
            // stable, so equal keys keep their response order.
            this.items = productResponse.items;
            // The lambda indexes sortingTable directly. Every entry name gets a key above, and an
            // entry with no product_records sorts after every known pack.
            this.items = this.items.OrderBy(o => sortingTable[o.name]).ToList();

            // Marks the table for layout so it queries the new item count and cells.
            this.tableView.needsLayout = true;        
        }
        
        protected override TableCellView SpawnAndConfigureCell (TableContainerView table, TableSectionView section, int row)
        {
            TableCellView tableViewCell = base.SpawnAndConfigureCell (table, section, row);
            // Cells of any other type are handed back unconfigured.
            ShopFeaturedCellView rewardViewCell = tableViewCell as ShopFeaturedCellView;
            
            if (rewardViewCell == null)
            {
                return tableViewCell;
            }
            
            // There is only one section, so the row index goes straight into the sorted list.
            ProductEntryVO product = this.items[row];
            
            rewardViewCell.InitWithProductEntry (product);
            
            return rewardViewCell;
        }
        
        public override int NumberOfSections (TableContainerView table)
        {
            return 1;
        }
        
        public override int NumberOfItemsInRowInSection (TableContainerView table, int section)
        {
            // The section comes from the override below, which sets the minimum and maximum cell
            // widths on it.
            TableSectionView tableSection = SectionForIndex (table, section);
            
            // -1 in both widths means no width limits, so the row holds one cell and
            // actualCellWidth is left untouched.
            if (tableSection.maxCellWidth == -1 && tableSection.minCellWidth == -1)
            {
                return 1;
            }

            // The width is read from the container's UIWidget on every call, so a resized
            // container changes the layout at the next query.
            _tableViewWidth = (int)(table.layoutContainer.GetComponent<UIWidget> ().width - _tableViewPadding);
            
            int maxNumInRow = 0;
            int minNumInRow = 0;
            
            if (tableSection.maxCellWidth != -1)
            {
                // Integer division gives how many maximum-width cells fit, for example 1300 / 600
                // = 2.
                maxNumInRow = (_tableViewWidth / tableSection.maxCellWidth);
            }
            
            if (tableSection.minCellWidth != -1)
            {
                minNumInRow = (_tableViewWidth / tableSection.minCellWidth);
            }
            
            // When both counts are 0 (a width under 500), one cell fills the row.
            if (maxNumInRow == 0 && minNumInRow == 0)
            {
                maxNumInRow = 1;
            }
            
            // At width 1300 both counts are 2 (1300/600 and 1300/500), so each of the 2 cells gets
            // 650.
            if (maxNumInRow == minNumInRow)
            {
                tableSection.actualCellWidth = _tableViewWidth / maxNumInRow;
                return maxNumInRow;
            }
            
            // When the counts differ, the larger count from the minimum width wins: at width 1100
            // the maximum width gives 1 and the minimum width gives 2, so 2 cells of 550 are used.
            if (minNumInRow != 0)
            {
                tableSection.actualCellWidth = _tableViewWidth / minNumInRow;
                return minNumInRow;
            }
            
            // Reached at width 400: after the fallback the maximum count is 1 and the minimum
            // count is 0, so one 400-wide cell is used.
            tableSection.actualCellWidth = _tableViewWidth / maxNumInRow;
            return maxNumInRow;
        }
        
        public override int NumberOfItemsInSection (TableContainerView table, int section)
        {
            return this.items.Count;
        }
        
        public override List<string> SectionIndexTitles (TableContainerView table)
        {
            List<string> tabs = new List<string> ();
            // One title, matching the single section reported by NumberOfSections.
            tabs.Add ("BOOST");
            
            return tabs;
        }
        
        public override TableSectionView SectionForIndex (TableContainerView table, int index)
        {
            TableSectionView section = base.SectionForIndex (table, index);
            // Set on every lookup, so these widths replace whatever the base section carried.
            section.minCellWidth = 500;
            section.maxCellWidth = 600;
            
            return section;
        }
        
        public override float HeightForRowInSection (TableContainerView table, int section, int row)
        {
            // Every row is 443 high, whatever its section or row.
            return 443;
        }
        
        public override float HeightForHeaderInSection (TableContainerView table, int section)
        {
            // Header height 0 leaves no space for a section header.
            return 0;
        }
    }
}
