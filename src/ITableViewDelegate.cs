using UnityEngine;
using RalveZa;

namespace RalveZa
{
    /// <summary>
    /// Sizing and selection callbacks for TableContainerView, given as section and row pairs.
    /// </summary>
    public interface ITableViewDelegate
    {
        /// @param view - The table that requests the delegate's property's value.
        /// @return The height of row in section.
        float HeightForRowInSection(TableContainerView table, int section, int row);

        /// @param view - The table that requests the delegate's property's value.
        /// @return The height of section.
        float HeightForHeaderInSection(TableContainerView table, int section);

        /// @param view - The table that requests the delegate's property's value.
        /// @return The height of section.
        float HeightForSection(TableContainerView table, int section);

        /// @param view - The table that requests the delegate's property's value.
        /// @return The index path of the cell being selected, or nil if it is not to be selected.
        IndexPath WillSelectRowInSection(TableContainerView table, int section, int row);

        /// Call indiciating that the widget's visible element that is touched on has been selected.
        /// @param view - The table that requests the delegate's property's value.
        void DidSelectRowInSection(TableContainerView table, int section, int row);

        /// @param view - The table that requests the delegate's property's value.
        /// @return The index path of the cell being deselected, or nil if it is not to be deselected.
        IndexPath WillDeselectRowInSection(TableContainerView table, int section, int row);

        /// @param view - The table that requests the delegate's property's value.
        void DidDeselectRowInSection(TableContainerView table, int section, int row);

        // MARK: - Modifying Cells
        /// Oftentimes, a UITableViewDelegate implementation will benefit from modifying the cell just after it will be displayed to the user.
        /// @param view - The table informing its delegate.
        void WillDisplayCell(TableContainerView table, int section, int row);
        /// <summary>
        /// Runs before a section header is shown, like WillDisplayCell does for cells.
        /// </summary>
        void WillDisplayHeader(TableContainerView table, int section);
    }
}
