using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace RalveZa.Tests
{
	public class TableCellTests
	{
		[Fact]
		public void ReusedCellServesItsNewRowOnly()
		{
			EngineLoop.Reset();
			TableCellView cell = new GameObject("cell").AddComponent<TableCellView>();
			cell.contentWidget = new GameObject("content").AddComponent<UIWidget>();

			var rowsShown = new List<int>();
			int oldRowTaps = 0;
			cell.cellSelected = c => oldRowTaps++;
			cell.indexUpdated = c => rowsShown.Add(c.index);
			// Setting the index reports it through indexUpdated.
			cell.index = 3;

			// The row is laid out, seen, then deleted with its slide and fade.
			cell.needsLayout = false;
			cell.visible = true;
			cell.contentWidget.alpha = 0f;
			cell.contentWidget.transform.localPosition = new Vector3(-200, 0, 0);

			// Reuse undoes what the previous row left behind: its index, layout flag, visibility,
			// and the alpha and position of the delete animation.
			cell.PrepareForReuse();
			Assert.Equal(-1, cell.index);
			Assert.True(cell.needsLayout);
			Assert.False(cell.visible);
			Assert.Equal(1f, cell.contentWidget.alpha);
			Assert.Equal(Vector3.zero, cell.contentWidget.transform.localPosition);

			int newRowTaps = 0;
			// The previous row's handler is replaced, so a tap reaches the new row's handler only.
			cell.cellSelected = c => newRowTaps++;
			cell.indexUpdated = c => rowsShown.Add(c.index);
			cell.index = 7;
			cell.Select();

			// The reset to -1 during reuse is not reported; only the rows actually shown are.
			Assert.Equal(new List<int> { 3, 7 }, rowsShown);
			Assert.Equal(0, oldRowTaps);
			Assert.Equal(1, newRowTaps);
		}
	}
}
