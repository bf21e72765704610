using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using PathologicalGames;

namespace RalveZa {
public class TableContainerView : View
{
	public ITableViewDataSource tableDataSource;
	public ITableViewDelegate tableDelegate;

	public SpawnPool sectionsPool;

	public Transform cellPrefab;

	public Transform layoutContainer;
	public TableScrollView scrollView;
	public UIPanel panel;

	// identifier for the pool used in this scene
	public string sectionPoolIdentifier;

	public bool needsLayout = false;

	public float momentumToAlignSection = 0.25f;
	public bool layoutComplete = true;

	/// <summary>
	/// Looked up by SectionByName.
	/// </summary>
	protected Dictionary<string, TableSectionView> sections = new Dictionary<string, TableSectionView>();
	/// <summary>
	/// Non-null sections in data-source order, rebuilt by each ReloadData.
	/// </summary>
	public LinkedList<TableSectionView> sectionList = new LinkedList<TableSectionView>();
	/// <summary>
	/// Contiguous window of sectionList currently on screen; first and last are the scrolling
	/// edges.
	/// </summary>
	protected LinkedList<TableSectionView> visibleSections = new LinkedList<TableSectionView>();

	/// <summary>
	/// Throws when visibleSections is empty, which is why every caller checks Count first.
	/// </summary>
	public TableSectionView firstVisibleSection {
		get {
			return visibleSections.First.Value;
		}
	}
	public TableSectionView lastVisibleSection {
		get {
			return visibleSections.Last.Value;
		}
	}

	/**
	 *Set up the container for the table
	 **/
	virtual public void Init() {
		// Resets the scroll position, finds the panel, and reuses or creates the scene pool named
		// by SectionPoolIdentifier. It then despawns everything in that pool and empties both
		// section lists, so a second Init starts from nothing.
		scrollView.ResetPosition();

		if (panel == null) {
			panel = NGUITools.FindInParents<UIPanel>(transform.parent);
		}

		// fetch sections pool
		if (PoolManager.Pools.ContainsKey (SectionPoolIdentifier())) {
			sectionsPool = PoolManager.Pools[SectionPoolIdentifier()];
		} else {
			sectionsPool = PoolManager.Pools.Create (SectionPoolIdentifier(), this.gameObject);
		}

		sectionsPool.DespawnAll();
		
		sectionList.Clear();
		visibleSections.Clear();
	}

	/// <summary>
	/// Runs Init and then yields a single frame when driven as a coroutine.
	/// </summary>
	private IEnumerator InitWithOneFrameDelayHack(){
		Init();
		yield return null;
	}

	virtual public void InitWithTableController(TableViewController controller) {
		Init();
	}

	/**
	 * Reload data for tableview and sections
	 **/
	public void ReloadAndLayout(bool forceLayout) {
		// A forced call always runs. Otherwise it runs only when needsLayout is set and no earlier
		// layout is still marked incomplete. For example, LateUpdate's unforced call is a no-op
		// until a delete animation sets needsLayout.
		if (!forceLayout && ((!needsLayout && !forceLayout) || !layoutComplete)) {
			return;
		}
		layoutComplete = false;

		// The position is reset before rebuilding so visibility is measured from the top, then
		// reapplied once the new content is anchored.
		scrollView.ResetPosition ();
		ReloadData ();
		Layout ();
		scrollView.UpdatePosition ();
		layoutComplete = true;
		needsLayout = false;
	}

	public void ReloadAndLayout() {
		ReloadAndLayout (true);
	}

	/// <summary>
	/// Despawns the current sections and rebuilds sectionList from the data source, giving each
	/// section its index and cell pool. Null sections are skipped, so list positions can differ
	/// from data-source indices.
	/// </summary>
	public void ReloadData() {
		sectionList.Clear();
		visibleSections.Clear();
		if (sectionsPool != null) {
			sectionsPool.DespawnAll ();
		}

		int num = tableDataSource.NumberOfSections(this);

		for (int s = 0; s < num; s++) {
			TableSectionView section = tableDataSource.SectionForIndex(this, s);

			if (section == null) {
				continue;
			}

			section.sectionIndex = s;

			section.InitWithTableView(this, s);

			sectionList.AddLast(section);
		}
	}

	/// <summary>
	/// Stacks sections top to bottom, sectionY accumulating their heights, and lays each section's
	/// cells out in a grid of itemsPerRow columns under its header. Sections and cells whose offset
	/// falls between displayBottom and displayHeight are activated and recorded as visible. That
	/// seeds the windows that LateUpdate later grows and shrinks.
	/// </summary>
	public void Layout() { 
		int num = tableDataSource.NumberOfSections(this);
		int sectionY = 0;

		// Visible band limits in the same downward offset units as sectionY, taken from the scroll
		// position and the panel clip region; 10 extra units are allowed below.
		float displayHeight = scrollView.transform.localPosition.y + panel.baseClipRegion.w + panel.baseClipRegion.y;
		float displayBottom = - (scrollView.transform.localPosition.y + panel.finalClipRegion.y -  panel.topAnchor.absolute/2f) - 10f;

		// sections
		for (int s = 0; s < num; s++) { 
			TableSectionView section = tableDataSource.SectionForIndex(this, s);

			section.visibleCells.Clear();
			section.cellPool.DespawnAll();

			// Heights are truncated to whole units because NGUI anchor offsets are integers.
			int sectionH = (int)tableDelegate.HeightForSection(this, s);
			int sectionHeaderH = (int)tableDelegate.HeightForHeaderInSection(this, s);

			// The section spans from -sectionY at the top down to -sectionY - sectionH.
			// For example, sectionY 300, height 500 and header 40 give a top of -300 and a bottom
			// offset of -800.
			section.sectionWidget.SetAnchor(layoutContainer.gameObject, 0, -sectionY - sectionH, 0, -sectionY);

			// A header shorter than 2 units is hidden, but its height is still assigned.
			if (section.headerSprite != null) {
				if (sectionHeaderH < 2){
					section.headerSprite.gameObject.SetActive(false);
				}
				section.headerSprite.height = sectionHeaderH;

				if (section.anchorHorizontal) {
					section.headerSprite.SetAnchor (layoutContainer.gameObject, 0, -sectionY, 0, -sectionY);
				}
			} else {
				section.sectionWidget.SetAnchor (layoutContainer);
				section.sectionWidget.bottomAnchor.absolute = -sectionY;
				section.sectionWidget.topAnchor.absolute = -sectionY;
			}

			// Intersection test: the section starts above the display bottom edge and ends below
			// its top edge.
			if (sectionY < displayHeight && sectionY + sectionH > displayBottom) {
				section.gameObject.SetActive(true);
				visibleSections.AddLast (section);
			}


			// cells
			int cellWidth = section.actualCellWidth;
			// Offset of the current row from the section top, starting just under the header.
			int localPosition = sectionHeaderH;
			int itemsPerRow = tableDataSource.NumberOfItemsInRowInSection (this, s);
			int item = 0;
			int row = 0;

			int rows = tableDataSource.NumberOfRowsInSection(this,s);

			for(int r = 0; r < section.numCells; r++) {
				TableCellView tableCell = tableDataSource.CellForRowInSection(this, s, r);
				int rowHeight = (int)tableDelegate.HeightForRowInSection(this, s, r);

				if (cellWidth == -1) {
					cellWidth = tableCell.contentWidget.width;
				}

				// Offsets are left, bottom, right, top. With itemsPerRow 3, cellWidth 100, item 1,
				// rows 4, row 0, rowHeight 50 and header 40, this gives left 100, bottom 150,
				// right -100 and top -40.
				tableCell.contentWidget.SetAnchor(section.gameObject, item*cellWidth, (rows-1-row)*rowHeight, -(itemsPerRow-item-1)*cellWidth, -(sectionHeaderH + row*rowHeight));

				tableCell.needsLayout = false;

				if (localPosition + sectionY < displayHeight && localPosition + sectionY > displayBottom) {
					tableCell.contentObject.gameObject.SetActive (true);
					tableCell.contentWidget.UpdateVisibility (true, true);
					tableCell.visible = true;

					section.visibleCells.Add(tableCell);
				}

				// The row advances only after the last column, so every cell in a row shares the
				// same localPosition.
				if (item == itemsPerRow - 1) {
					item = 0;
					row++;
					localPosition += rowHeight;
				} else {
					item++;
				}
			}

			// The section anchor is set again with the same offsets after its cells are anchored.
			section.sectionWidget.SetAnchor(layoutContainer.gameObject, 0, -sectionY - sectionH, 0, -sectionY);

			sectionY += sectionH;
			section.layoutIsNeeded = false;
			
		}
	}

	public TableSectionView SectionByName(string name) {
		if (sections.ContainsKey(name)) {
			return sections[name];
		} else {
			Logger.Error("Could not find section : " + name);
			return null;
		}
	}

	/// <summary>
	/// Walks sectionList to the index-th entry, which is a list position rather than sectionIndex.
	/// Returns null when index is out of range.
	/// </summary>
	public TableSectionView SectionByIndex(int index) {
		int i = 0;

		foreach (TableSectionView section in sectionList) {
			if (index == i) {
				return section;
			}
			i++;
		}

		return null;
	}

	/// <summary>
	/// Subclasses may override this. An unset or zero-length field falls back to the class-name
	/// pool, so tables sharing that name also share a pool.
	/// </summary>
	virtual public string SectionPoolIdentifier() {
		if (sectionPoolIdentifier != null && sectionPoolIdentifier.Length > 0) {
			return sectionPoolIdentifier;
		} else {
			return "TableContainerView";
		}
	}

	/// <summary>
	/// Negative y momentum, or a spring delta past -0.01, trims the bottom and fills the top;
	/// positive does the reverse. Trimming runs before filling in both branches.
	/// </summary>
	private void LateUpdate() {
		ReloadAndLayout (false);

		if (!scrollView.contentSizeLessThanClippingSize) {
			if (scrollView.currentMomentum.y < -0.001f || (scrollView.spring.enabled && scrollView.spring.currentDelta.y < -0.01f)) {
				RemoveFromTheBottom ();
				AddToTheTop ();
			} else if (scrollView.currentMomentum.y > 0.001f || (scrollView.spring.enabled && scrollView.spring.currentDelta.y > 0.01f)) {
				RemoveFromTheTop ();
				AddToTheBottom ();
			}
		}
	}

	/// <summary>
	/// Fills the first visible section upward. Once its row 0 is in the window and visible, it
	/// prepends the preceding section and fills that one too, at most one new section per call.
	/// </summary>
	private void AddToTheTop() {
		if (visibleSections.Count == 0) {
			return;
		}

		while (firstVisibleSection.CanAddCellToTheTop ()) {
			firstVisibleSection.AddCellToTheTop (this);
		}
		if (firstVisibleSection.VisibleAndFirstCell ()) {
			if (firstVisibleSection != sectionList.First.Value) {
				var firstVisibleSectionNode = sectionList.Find (firstVisibleSection);
				if (firstVisibleSectionNode.Previous != null) {
					visibleSections.AddFirst (firstVisibleSectionNode.Previous.Value);
					while (firstVisibleSection.CanAddCellToTheTop ()) {
						firstVisibleSection.AddCellToTheTop (this);
					}
				}
			}
		}
	}

	/// <summary>
	/// Fills the last visible section downward. When its final row becomes visible, it appends and
	/// activates the next section, then recurses, so several short sections can be added in one
	/// frame.
	/// </summary>
	private void AddToTheBottom() {
		if (visibleSections.Count == 0) {
			return;
		}

		while (lastVisibleSection.CanAddCellToTheBottom ()) {
			lastVisibleSection.AddCellToTheBottom (this);
		}
		if (lastVisibleSection.VisibleAndLastCell ()) {
			var lastVisibleSectionNode = sectionList.Find (lastVisibleSection);

			if (lastVisibleSectionNode.Next != null) {
				TableSectionView sectionBelow = lastVisibleSectionNode.Next.Value;
				visibleSections.AddLast (sectionBelow);
				sectionBelow.gameObject.SetActive(true);

				// A section with no spawned cells has never been placed, so it is anchored under
				// the previous section. Its top is offset by the previous section's height and its
				// bottom by its own section height.
				if (sectionBelow.cellPool.spawned.Count == 0) {
					if (!sectionBelow.sectionWidget.isAnchored) {
						sectionBelow.sectionWidget.leftAnchor.absolute = 0;
						sectionBelow.sectionWidget.rightAnchor.absolute = 0;
					}
					sectionBelow.sectionWidget.SetAnchor (lastVisibleSectionNode.Value.sectionWidget.transform);
					sectionBelow.sectionWidget.topAnchor.absolute = -lastVisibleSectionNode.Value.sectionWidget.height;
					sectionBelow.sectionWidget.bottomAnchor.absolute = -(int)tableDelegate.HeightForSection (this, sectionBelow.sectionIndex);
					sectionBelow.headerSprite.height = (int)tableDelegate.HeightForHeaderInSection(this, sectionBelow.sectionIndex);
				}
				AddToTheBottom ();
			}
		}
	}

	/// <summary>
	/// Nothing is trimmed once the final section's last row is on screen, so the end of the table
	/// keeps its cells.
	/// </summary>
	private void RemoveFromTheTop() {
		if (visibleSections.Count == 0) {
			return;
		}
		if (lastVisibleSection == sectionList.Last.Value && lastVisibleSection.VisibleAndLastCell ()) {
			return;
		}
		// A section scrolled fully out of view loses all invisible leading cells and leaves the
		// window, but never when it is the last section in sectionList.
		if (!firstVisibleSection.sectionWidget.isVisible) {
			var firstVisibleSectionNode = sectionList.Find (firstVisibleSection);
			if (firstVisibleSectionNode.Next != null) {
				while (firstVisibleSection.CanRemoveFromTheTop ()) {
					firstVisibleSection.RemoveCellFromTheTop ();
				}
				visibleSections.RemoveFirst ();
			}
		} else {
			while (firstVisibleSection.CanRemoveFromTheTop ()) {
				firstVisibleSection.RemoveCellFromTheTop ();
			}
		}
	}

	/// <summary>
	/// Removes at most one cell per frame. It never drops or empties the only visible section.
	/// </summary>
	private void RemoveFromTheBottom() {
		if (visibleSections.Count == 0) {
			return;
		}
		if (!lastVisibleSection.sectionWidget.isVisible) {
			if (lastVisibleSection != firstVisibleSection) {
				var lastVisibleSectionNode = sectionList.Find (lastVisibleSection);
				if (lastVisibleSectionNode.Previous != null) {
					visibleSections.RemoveLast ();
				}
			}
		} else {
			if (lastVisibleSection.CanRemoveFromTheBottom() && lastVisibleSection != firstVisibleSection) {
				lastVisibleSection.RemoveCellFromTheBottom ();
			}
		}
	}

	/// <summary>
	/// Called by the scroll view when a drag ends. If exactly one section fills the view and
	/// momentum exceeds momentumToAlignSection, momentum is cleared. An upward flick then snaps the
	/// next section to the top, and a downward flick realigns the current one.
	/// </summary>
	public void OnDragFinished() {
		if (scrollView.contentSizeLessThanClippingSize) {
			if (scrollView.pullToRefresh == null || !scrollView.pullToRefresh.animatingToPullToRefresh) {
				// Springs the panel back by its clip offset unless pull-to-refresh is animating.
				var to = scrollView.transform.localPosition + new Vector3 (0, panel.clipOffset.y);

				SpringPanel.Begin (panel.gameObject, to, 13f, false);
			}
		}

		if (visibleSections.Count == 0) {
			return;
		}
		if (firstVisibleSection == lastVisibleSection) {
			if (scrollView.currentMomentum.y > momentumToAlignSection) {
				scrollView.currentMomentum = Vector3.zero;
				var sectionNextToTop = sectionList.Find (firstVisibleSection);
				if (sectionNextToTop.Next != null) {
					scrollView.ScrollToSection (sectionNextToTop.Next.Value, TableViewScrollPosition.TableViewScrollPositionTop, true, true);
				}
			} else if (scrollView.currentMomentum.y < -momentumToAlignSection) {
				scrollView.currentMomentum = Vector3.zero;
				scrollView.ScrollToSection (firstVisibleSection, TableViewScrollPosition.TableViewScrollPositionTop, true, true);
			}
		}
	}


	public void DeleteRowAtIndexPath(IndexPath path) {
		DeleteRowWithAnimation (path, TableViewRowAnimation.TableViewRowAnimationFade);
	}

	public void DeleteRowWithAnimation(IndexPath path, TableViewRowAnimation tableRowAnimation) { 
		TableSectionView section = tableDataSource.SectionForIndex (this, path.section);
		TableCellView tableCell = tableDataSource.CellForRowInTableSection (this, section, path.row);
		DeleteCellWithAnimation (tableCell, section, tableRowAnimation);
	}

	public void DeleteCellInSection(TableCellView cell, TableSectionView section) {
		DeleteCellWithAnimation (cell, section, TableViewRowAnimation.TableViewRowAnimationFade);
	}

	/// <summary>
	/// Slides the cell left by its own width and fades its alpha to 0, each over 0.2 seconds. Once
	/// the fade completes, needsLayout lets the next LateUpdate rebuild the table without the
	/// deleted row.
	/// </summary>
	public void DeleteCellWithAnimation(TableCellView cell, TableSectionView section, TableViewRowAnimation tableRowAnimation) { 
		var tween = cell.contentWidget.transform.localPositionTo (0.2f, new Vector3 (-cell.contentWidget.width, 0), true);
		tween.easeType = GoEaseType.CubicIn;
		Go.addTween (tween);

		GoTween fadeOut = new GoTween(cell.contentWidget, 0.2f, new GoTweenConfig().floatProp ("alpha", 0));
		fadeOut.setOnCompleteHandler ((c)=> {
			needsLayout = true;
		});

		Go.addTween(fadeOut);
	}
}
}
