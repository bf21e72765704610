using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
    /// <summary>
    ///  A namespace class for interfaces and structures pertaining to a table view widget.
    /// </summary>
    public interface ITableViewDataSource
    {
        /// @param view - The table that requests the data.
        /// @param section - An index number identifying a section in table view.
        /// @param row - An index number identifying a row in table view.
        /// @return A cell for a row at an index path in table view.
        TableCellView CellForRowInSection(TableContainerView table, int section, int row);
        /// <summary>
        /// Same as CellForRowInSection but addresses the section by its view instead of its index.
        /// </summary>
        TableCellView CellForRowInTableSection(TableContainerView table, TableSectionView tableSection, int row);
        /// @param view - The table that requests the data.
        /// @param section - An index number identifying a section in table view.
        /// @return A cell's prefab transform for a row at an index path in table view.
        Transform CellPrefabForSection(TableContainerView table, int section);

        /// @param view - The table that requests the data.
        /// @return The number of sections in table view.
        int NumberOfSections(TableContainerView table);

        /// @param view - The table that requests the data.
        /// @return The number of items in a section.
        int NumberOfItemsInSection(TableContainerView table, int section);

        /// @param view - The table that requests the data.
        /// @return The number of items in a row.
        int NumberOfRowsInSection(TableContainerView table, int section);

        /// @param view - The table that requests the data.
        /// @return The number of items in a section.
        int NumberOfItemsInRowInSection(TableContainerView table, int section);

        /// @param view - The table that requests the data.
        /// @return A list of the titles for the *index* of the section.
        List<string> SectionIndexTitles(TableContainerView table);

        /// <summary>
        /// Look up a section by its index title or its position, for jumping to a section from the
        /// index.
        /// </summary>
        TableSectionView SectionForTitle(TableContainerView table, string title);
        TableSectionView SectionForIndex(TableContainerView table, int index);
        /// <summary>
        /// HeaderSpriteNames lists every header sprite; HeaderSpriteNameForIndex gives the one for
        /// a section.
        /// </summary>
        List<string> HeaderSpriteNames(TableContainerView table);
        string HeaderSpriteNameForIndex(TableContainerView table, int index);
    }
}
