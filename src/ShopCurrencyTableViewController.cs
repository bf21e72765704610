/*
 * Fetches the "shop_currency" product entries each time the object is enabled, orders them by
 * catalog pack quantity and shows them as ShopFeaturedCellView cards in one section. OnEnable
 * sends the request, and the callback replaces the item list and flags the table for layout. The
 * table's layout overrides then read that list for the item count and the cells.
 * NumberOfItemsInRowInSection gets its section through this controller's SectionForIndex, which
 * sets the 500–600 cell width bounds before any row count is worked out.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    /// <summary>
    /// Table controller for the currency tab. It does the same as the boost controller, but for
    /// "shop_currency" entries and the "CURRENCY" section title.
    /// </summary>
    public class ShopCurrencyTableViewController : TableViewController
    {
        /// <summary>
        /// Cards in display order. It starts empty, so the table shows no rows until the first
        /// successful response, and each response replaces it rather than adding to it.
        /// </summary>
        private List<ProductEntryVO> items = new List<ProductEntryVO>();
        
        [Inject]
        public IProductService productService { get; set; }
        
        [Inject]
        public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

        private const int _tableViewPadding = 0;
        /// <summary>
        /// Written and read only inside NumberOfItemsInRowInSection, and -1 until the first layout
        /// pass.
        /// </summary>
        private int _tableViewWidth = -1;
        
        public void OnEnable ()
        {
            // Each enable sends a fresh request, so the list is rebuilt on every show.
            this.productService.RequestProductEntry(null, "shop_currency", this.OnShopEntryRetrieved);
        }

        /// <summary>
        /// Same as in the boost controller: a failed request leaves the list as it was, the last
        /// record's pack_quantity decides the order, and an unknown id sorts last.
        /// </summary>
        private void OnShopEntryRetrieved(GetProductEntryResponseVO productResponse, bool success)
        {
            if (!success)
            {
                return;
            }

            CatalogVO<ProductVO> catalog = this.productCatalogData.GetData();

            Dictionary<string, int> sortingTable = new Dictionary<string, int>();
            foreach (ProductEntryVO entryToProduct in productResponse.items)
            {
                foreach (ProductRecordVO record in entryToProduct.product_records)
                {
                    if (catalog.keyedItems.Keys.Contains(record.id))
                    {
                        ProductVO product = catalog.keyedItems[record.id];
                        int packQuantity = product.pack_quantity;
                        sortingTable[entryToProduct.name] = packQuantity;
                    }
                    else
                    {
                        // For example, an entry whose records are a known pack of 20 followed by
                        // an unknown id ends at 1000000000 and sorts last.
                        sortingTable[entryToProduct.name] = 1000000000;
                    }
                }
            }
    
            // OrderBy is a stable sort, so entries with equal quantities keep the order the
            // response gave them.
            this.items = productResponse.items;
            // An entry with no records was never added to sortingTable, so it sorts last.
            this.items = this.items.OrderBy(o => sortingTable.ContainsKey(o.name) ? sortingTable[o.name] : 1000000000).ToList();

            // Without this flag the table would keep the old row count and cells until something
            // else triggered a layout.
            this.tableView.needsLayout = true;        
        }
        
        protected override TableCellView SpawnAndConfigureCell (TableContainerView table, TableSectionView section, int row)
        {
            TableCellView tableViewCell = base.SpawnAndConfigureCell (table, section, row);
            ShopFeaturedCellView rewardViewCell = tableViewCell as ShopFeaturedCellView;
            
            if (rewardViewCell == null)
            {
                return tableViewCell;
            }
            
            // There is one section, so the row number is the index into the sorted list. Cells of
            // any other type are returned above without product data.
            ProductEntryVO product = this.items[row];
            
            rewardViewCell.InitWithProductEntry (product);
            
            return rewardViewCell;
        }
        
        public override int NumberOfSections (TableContainerView table)
        {
            return 1;
        }
        
        /// <summary>
        /// Same width logic as the boost controller. For example, a width of 1100 gives 2 cells at
        /// 550. Widths under 500 give one cell a row.
        /// </summary>
        public override int NumberOfItemsInRowInSection (TableContainerView table, int section)
        {
            // SectionForIndex sets min 500 and max 600 before these checks, so the section reaches
            // the division with both widths set.
            TableSectionView tableSection = SectionForIndex (table, section);
            
            if (tableSection.maxCellWidth == -1 && tableSection.minCellWidth == -1)
            {
                return 1;
            }

            _tableViewWidth = (int)(table.layoutContainer.GetComponent<UIWidget> ().width - _tableViewPadding);
            
            int maxNumInRow = 0;
            int minNumInRow = 0;
            
            if (tableSection.maxCellWidth != -1)
            {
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
            
            // For example, a width of 1200 gives 1200/600 = 2 and 1200/500 = 2, so the counts
            // match and each cell is 600 wide.
            if (maxNumInRow == minNumInRow)
            {
                tableSection.actualCellWidth = _tableViewWidth / maxNumInRow;
                return maxNumInRow;
            }
            
            // For example, a width of 1600 gives 2 at the max width and 3 at the min width, so the
            // row holds 3 cells of 533.
            if (minNumInRow != 0)
            {
                tableSection.actualCellWidth = _tableViewWidth / minNumInRow;
                return minNumInRow;
            }
            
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
            // One title, matching the single section.
            tabs.Add ("CURRENCY");
            
            return tabs;
        }
        
        public override TableSectionView SectionForIndex (TableContainerView table, int index)
        {
            TableSectionView section = base.SectionForIndex (table, index);
            section.minCellWidth = 500;
            section.maxCellWidth = 600;
            
            return section;
        }
        
        public override float HeightForRowInSection (TableContainerView table, int section, int row)
        {
            // Every row gets the same fixed height, whatever product it shows.
            return 443;
        }
        
        public override float HeightForHeaderInSection (TableContainerView table, int section)
        {
            // A zero height leaves no space above the cards for a section header.
            return 0;
        }
    }
}
