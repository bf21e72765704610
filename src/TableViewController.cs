/*
 * Acts as a base controller that makes itself both data source and delegate of a
 * TableContainerView and supplies overridable defaults: one section, no items, one item per row,
 * fixed 100-unit row and header heights, and selection handlers that only log. Setup runs once,
 * from Awake or Init, and fills in a missing table or empty-section prefab. Cells are requested
 * through CellForRowInSection, which resolves the section and then either reuses the cell already
 * at that row or spawns one and wires its select and delete callbacks back to the table.
 */
using strange.extensions.mediation.impl;
using System.Linq;
using System;
using System.Collections.Generic;

using UnityEngine;

namespace RalveZa
{
    public class TableViewController : View, ITableViewDataSource, ITableViewDelegate
    {
        #region View

        public TableContainerView tableView;
        public Transform emptySectionPrefab;
        /// <summary>
        /// Set once InternalInit finishes, so that Awake followed by an explicit Init sets the
        /// table up only once.
        /// </summary>
        bool bInitialized;

        [Inject]
        public IAudioService audioService { get; set; }

        protected virtual void InternalInit()
        {
            if (bInitialized)
            {
                return;
            }

            // Fallbacks run in order: the empty-section prefab is loaded from Resources, a
            // TableContainerView is looked for in the children, and only if none is found is one
            // added to this object.
            if (emptySectionPrefab == null)
            {
                emptySectionPrefab = Resources.Load<Transform>("Prefabs/UI/EmptyTableSection");
            }

            if (tableView == null)
            {
                tableView = gameObject.GetComponentInChildren<TableContainerView>();
            }

            if (tableView == null)
            {
                tableView = gameObject.AddComponent<TableContainerView>();
            }

            InitWithTableView(tableView);
            bInitialized = true;
        }

        protected override void Awake()
        {
            base.Awake();
            InternalInit();
        }

        public virtual void Init()
        {
            InternalInit();
        }

        public virtual void InitWithTableView(TableContainerView tableView)
        {
            this.tableView = tableView;
            // Data source and delegate are both pointed at this controller before the table's Init
            // runs, so a subclass's overrides are what answer the table's queries.
            this.tableView.tableDataSource = this;
            this.tableView.tableDelegate = this;
            this.tableView.Init();
        }

        #endregion

        #region TableViewDataSource

        public virtual TableCellView CellForRowInSection(TableContainerView table, int section, int row)
        {
            // Goes through table.tableDataSource rather than this, so whichever data source the
            // table holds supplies the section and titles. The title list needs an entry at index
            // section for the lookup to succeed.
            TableSectionView tableSection = table.tableDataSource.SectionForIndex(table, section);
            tableSection.sectionIndex = section;
            tableSection.sectionTitle = table.tableDataSource.SectionIndexTitles(table)[section];

            return CellForRowInTableSection(table, tableSection, row);
        }

        public virtual TableCellView CellForRowInTableSection(TableContainerView table, TableSectionView tableSection, int row)
        {
            // A cell already stored at this row is returned as is; a new one is spawned only when
            // the section has none.
            TableCellView cell = tableSection.CellForIndex(row);
            if (cell != null)
            {
                return cell;
            }

            return SpawnAndConfigureCell(table, tableSection, row);
        }

        public virtual Transform CellPrefabForSection(TableContainerView table, int section)
        {
            return table.cellPrefab;
        }

        protected virtual TableCellView SpawnAndConfigureCell(TableContainerView table, TableSectionView tableSection, int row)
        {
            // The new cell is parented under the section and registered at row before its
            // callbacks are wired.
            TableCellView tableCellView = tableSection.SpawnCell(tableSection.gameObject.transform);
            tableSection.SetCell(tableCellView, row);

            // The lambda fixes row at spawn time but reads tableSection.sectionIndex when it
            // fires, so it reports the section's index at tap time. The delegate's Will step can
            // redirect the selection to another index path before Did is called.
            tableCellView.cellSelected = (TableCellView cellSelected) =>
            {
                IndexPath selectedIndexPath = table.tableDelegate.WillSelectRowInSection(table, tableSection.sectionIndex, row);
                table.tableDelegate.DidSelectRowInSection(table, selectedIndexPath.section, selectedIndexPath.row);
            };

            tableCellView.cellDeleted = (TableCellView cellDeleted) =>
            {
                table.DeleteCellInSection(cellDeleted, tableSection);
            };

            return tableCellView;
        }

        public virtual int NumberOfSections(TableContainerView table)
        {
            return 1;
        }

        public virtual int NumberOfItemsInSection(TableContainerView table, int section)
        {
            return 0;
        }

        public virtual int NumberOfRowsInSection(TableContainerView table, int section)
        {
            // The item count comes through the table's data source, so a data source other than
            // this controller decides it. Zero or one item is returned unchanged.
            int itemsInSection = table.tableDataSource.NumberOfItemsInSection(table, section);
           
            if(itemsInSection <= 1)
            {
                // don't really need to calculate other things if not needed
                return itemsInSection;
            }

            int itemsInOriginalCount = itemsInSection;
            int itemsInRow = table.tableDataSource.NumberOfItemsInRowInSection(table, section);

            if (itemsInRow <= 1)
            {
                // don't need to calculate rest if items in single row is less than 2
                return itemsInSection;
            }

            // there will one space left if no cells filled
            if(itemsInOriginalCount % itemsInRow != 0)
            {
                // Integer division drops the remainder, so a partly filled last row adds one: 7
                // items at 3 per row give 7 / 3 + 1 = 3 rows.
                itemsInSection = (itemsInOriginalCount / itemsInRow) + 1;
            }
            else
            {
                // An exact fit needs no extra row: 6 items at 3 per row give 2.
                itemsInSection = itemsInOriginalCount / itemsInRow;
            }

            return itemsInSection;
        }

        public virtual int NumberOfItemsInRowInSection(TableContainerView table, int section)
        {
            return 1;
        }

        public virtual List<string> SectionIndexTitles(TableContainerView table)
        {
            return new List<string>();
        }

        public virtual TableSectionView SectionForTitle(TableContainerView table, string title)
        {
            // With no section list, an error is logged and null is returned. Otherwise the first
            // section whose title matches exactly is returned, and null means no match.
            if (table.sectionList == null)
            {
                Logger.Error("Adding a table section without TableSectionView component");
                return null;
            }

            foreach (TableSectionView section in table.sectionList)
            {
                if (section.sectionTitle == title)
                {
                    return section;
                }
            }

            return null;
        }

        public virtual TableSectionView SectionForIndex(TableContainerView table, int index)
        {
            Transform sectionTransform = null;
            TableSectionView sectionView = null;

            // A missing list, or an index at or past its count, spawns a blank section from the
            // pool at the local origin. Otherwise the pooled section at that index is used.
            if (table.sectionList == null || table.sectionList.Count() <= index)
            {
                // create empty section
                sectionTransform = table.sectionsPool.Spawn(emptySectionPrefab);
                sectionTransform.localPosition = Vector3.zero;
            }
            else
            {
                sectionTransform = table.sectionsPool[index];
            }

            sectionView = sectionTransform.GetComponent<TableSectionView>();

            // Null comes back when the transform has no TableSectionView, so callers have to
            // handle a null section.
            if (sectionView == null)
            {
                Logger.Error("Adding a table section without TableSectionView component");
                return null;
            }

            // A section keeps any title it already has; only an untitled one takes the title at
            // this index, when the title list has one.
            List<string> sectionTitles = SectionIndexTitles(table);
            if(string.IsNullOrEmpty(sectionView.sectionTitle) && index < sectionTitles.Count)
            {
                sectionView.sectionTitle = sectionTitles[index];
            }
            // The index is written on every call, replacing whatever index a pooled section
            // carried before.
            sectionView.sectionIndex = index;

            return sectionView;
        }

        public virtual List<string> HeaderSpriteNames(TableContainerView table)
        {
            return new List<string>();
        }

        public virtual string HeaderSpriteNameForIndex(TableContainerView table, int index)
        {
            List<string> headerNames = HeaderSpriteNames(table);

            // No names at all means no header sprite, and null is returned. An index inside the
            // list returns that name, while an index at or past the count throws; for example,
            // index 3 with 3 names throws.
            if (headerNames == null || headerNames.Count == 0)
            {
                return null;
            }
            else
            {
                if (index < headerNames.Count)
                {
                    return HeaderSpriteNames(table)[index];
                }
                else
                {
                    throw new IndexOutOfRangeException("HeaderSpriteNameForIndex - index is larger than the name's count : " + index + " : " + headerNames.Count);
                }
            }
        }

        #endregion

        #region TabelViewDelegate

        public virtual float HeightForRowInSection(TableContainerView table, int section, int row)
        {
            return 100.0f;
        }

        public virtual float HeightForHeaderInSection(TableContainerView table, int section)
        {
            return 100.0f;
        }

        public virtual float HeightForSection(TableContainerView table, int section)
        {
            // Section height is the header plus every row: with the defaults and 3 rows, 100 + 3 ×
            // 100 = 400.
            float sectionHeight = HeightForHeaderInSection(table, section);

            int numberOfRowsInSection = NumberOfRowsInSection(table, section);
            for (int row = 0; row < numberOfRowsInSection; ++row)
            {
                sectionHeight += HeightForRowInSection(table, section, row);
            }

            return sectionHeight;
        }

        public virtual IndexPath WillSelectRowInSection(TableContainerView table, int section, int row)
        {
            // IndexPath is built with the row first, then the section. Returning the given pair
            // keeps the selection where the user tapped.
            return new IndexPath(row, section);
        }

        public virtual void DidSelectRowInSection(TableContainerView table, int section, int row)
        {
            // The default Did and Will handlers only write to the log; subclasses override them to
            // react.
            Logger.Log("Selected row: " + row.ToString() + " in a section: " + section.ToString() + "in a table - " + table.ToString());
        }

        public virtual IndexPath WillDeselectRowInSection(TableContainerView table, int section, int row)
        {
            return new IndexPath(row, section);
        }

        public virtual void DidDeselectRowInSection(TableContainerView table, int section, int row)
        {
            Logger.Log("Deselected row: " + row.ToString() + " in a section: " + section.ToString() + "in a table - " + table.ToString());
        }

        public virtual void WillDisplayCell(TableContainerView table, int section, int row)
        {
            Logger.Log("Displaying cell in a row: " + row.ToString() + " in a section: " + section.ToString() + "in a table - " + table.ToString());
        }

        public virtual void WillDisplayHeader(TableContainerView table, int section)
        {
            Logger.Log("Displaying header in a section: " + section.ToString() + "in a table - " + table.ToString());
        }

        #endregion
    }

}
