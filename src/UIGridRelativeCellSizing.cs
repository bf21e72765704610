using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Sizes the cells of the UIGrid beside it from a reference widget (usually its first cell),
	/// so the grid spacing follows the cells' own size, anchors included.
	/// </summary>
	[RequireComponent(typeof(UIGrid))]
	public class UIGridRelativeCellSizing : MonoBehaviour
	{
		public UIWidget cellForSizeReference;

		/// <summary>
		/// Gap added to the reference size, in pixels: x between columns, y between rows.
		/// </summary>
		public Vector2 spacing = Vector2.zero;

		/// <summary>
		/// Without a reference widget the first child with a UIWidget is used; with none the grid
		/// keeps its sizes.
		/// </summary>
		public void UpdateCellSizes()
		{
			UIGrid grid = GetComponent<UIGrid>();
			UIWidget reference = cellForSizeReference;

			for (int i = 0; reference == null && i < transform.childCount; i++)
			{
				reference = transform.GetChild(i).GetComponent<UIWidget>();
			}

			if (grid == null || reference == null)
			{
				return;
			}

			// The reference may be anchored, so its anchors are applied before it is measured.
			reference.UpdateAnchors();

			grid.cellWidth = reference.width + spacing.x;
			grid.cellHeight = reference.height + spacing.y;
			grid.repositionNow = true;
		}
	}
}
