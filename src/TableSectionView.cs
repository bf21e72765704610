/*
 * Section of a table: owns a named cell pool and tracks _numCells along with _visibleCells, the
 * ordered window of rows on screen. The container grows that window with the CanAdd/Add pairs and
 * shrinks it with the CanRemove/Remove pairs at either end, always checking Can* before calling.
 * Each Add/Remove call moves one cell. Cells are fetched through the table's data source and
 * anchored under the header on first use. SetCell binds selection to two sound effects and the
 * selection hook.
 */
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using PathologicalGames;

namespace RalveZa
{
public class TableSectionView : View {

	[Inject]
	public IAudioService audioService {
		get; 
		set; 
	}

	public Transform cellPrefab;
	public SpawnPool cellPool;

	public UILabel titleLabel;
	public UISprite headerSprite;
	public UIScrollView scrollView;

	public int height;
	public int cellHeight;
	public int headerHeight;
	public int bottomOffset;
	public int sectionIndex;
	public string sectionTitle;

	protected UIPanel _panel;

	protected UIWidget _headerWidget;
	protected UIWidget _sectionWidget;

	public UISprite backgroundSprite;

	/// <summary>
	/// -1 width values mean unset; Layout then measures actualCellWidth from the first cell.
	/// </summary>
	public int maxCellWidth = -1;
	public int minCellWidth = -1;
	public int actualCellWidth = -1;

	protected int _heightOffset;
	protected int _numCells;

	protected string _headerTitle;
	/// <summary>
	/// Ordered by row index; index 0 is the topmost row on screen.
	/// </summary>
	public List<TableCellView> _cells = new List<TableCellView>();
	protected Color _cellBgColor;
	protected TableCellView _selectedCell;
	public List<TableCellView> _visibleCells = new List<TableCellView>();

	protected TableContainerView tableView;

	public bool layoutIsNeeded = true;
	public bool anchorHorizontal = true;

	public UIWidget sectionWidget {
		get {
			return _sectionWidget;
		}
	}

	public List<TableCellView> cells {
		get {
			return _cells;
		}
	}

	public List<TableCellView> visibleCells {
		get {
			return _visibleCells;
		}
		set {
			_visibleCells = value;
		}
	}

	public int numCells{
		get {
			return _numCells;
		}
		set {
			_numCells = value;
		}
	}

	public void Init() {
		if (_panel == null) {
			_panel = NGUITools.FindInParents<UIPanel>(transform.parent);
		}
		if (scrollView == null) {
			scrollView = NGUITools.FindInParents<UIScrollView> (transform.parent);
		}
	}

	virtual protected void OnDisable() {
	}

	public void InitCellPoolWithIdentifier(string id) {
		if (PoolManager.Pools.ContainsKey (id)) {
			cellPool = PoolManager.Pools [id];
		} else {
			cellPool = PoolManager.Pools.Create (id, this.gameObject);
		}
		cellPool.DespawnAll ();
	}

	virtual public void InitWithTableView(TableContainerView tableView, int index) {
		Init();

		var sectionPoolName = tableView.SectionPoolIdentifier() + tableView.tableDataSource.SectionIndexTitles(tableView)[index];
		_numCells = tableView.tableDataSource.NumberOfItemsInSection (tableView, index);

		if (PoolManager.Pools.ContainsKey (sectionPoolName)) {
			cellPool = PoolManager.Pools [sectionPoolName];
		} else {
			cellPool = PoolManager.Pools.Create (sectionPoolName, this.gameObject);
			if (tableView.cellPrefab != null) {
				PrefabPool prePool = new PrefabPool (tableView.cellPrefab);
				prePool.preloadAmount = _numCells;
				cellPool.CreatePrefabPool (prePool);
			}
		}
		cellPool.DespawnAll ();

		this.tableView = tableView;
		_sectionWidget = GetComponent<UIWidget>();

		sectionIndex = index;
		sectionTitle = tableView.tableDataSource.SectionIndexTitles(tableView)[index];

		// Spawned cells use this per-section prefab, not the table prefab used for preloading.
		cellPrefab = tableView.tableDataSource.CellPrefabForSection (tableView, index);
	}

	/// <summary>
	/// Spawns from the section pool, parents at parentT's origin, and resets the cell. Returns null
	/// with a warning when the instance has no TableCellView.
	/// </summary>
	public TableCellView SpawnCell(Transform parentT) {
		Transform instance = cellPool.Spawn (cellPrefab);
		instance.parent = parentT;
		instance.localPosition = Vector3.zero;

		TableCellView cell = instance.GetComponent<TableCellView> ();

		if (cell == null) {
			Logger.Warn ("Spawning a table cell without TableCellView component" + instance.ToString ());
			return null;
		} else {
			cell.PrepareForReuse ();
		}

		return cell;
	}

	public void DespawnCell(TableCellView cell, Transform parentT) {
		Transform instanceT = cell.transform;
		cellPool.Despawn (instanceT, parentT);
	}

	/// <summary>
	/// Assignment replaces any handlers left from the cell's previous use, so reused cells never
	/// call back into an old section.
	/// </summary>
	public void SetCell(TableCellView tableCell, int i) {
		tableCell.cellSelected = (cellSelected) => {
			audioService.PlayFX("Sounds/ui/button_confirm", Vector3.zero, 1f);
			audioService.PlayFX("Sounds/ui/solo_beeps_02", Vector3.zero,0.5f);
			OnCellSelected (cellSelected);
		};
		tableCell.indexUpdated = (c) => {
			OnCellIndexUpdated(c);
		};
		tableCell.index = i;
	}


	virtual protected void OnCellIndexUpdated(TableCellView cell) {
	}

	virtual protected void OnCellSelected(TableCellView cell) {
		_selectedCell = cell;
	}

	/// <summary>
	/// With 10 cells and the last window cell at index 9, this is false. With that cell at 8 and
	/// visible, it is true. An empty window can always start.
	/// </summary>
	public bool CanAddCellToTheBottom() {
		if (_numCells == 0) {
			return false;
		}
		if (_visibleCells.Count == 0) {
			return true;
		}

		var lastVisibleCell = _visibleCells [_visibleCells.Count - 1];
		return lastVisibleCell.visible && lastVisibleCell.index < _numCells - 1;
	}

	public bool VisibleAndLastCell() {
		// Returns false for an empty window.
		if (_visibleCells != null && _visibleCells.Count == 0) {
			return false;
		}

		var lastVisibleCell = _visibleCells [_visibleCells.Count - 1];
		return lastVisibleCell.visible && lastVisibleCell.index == _numCells - 1;
	}

	/// <summary>
	/// True for an empty or null window; otherwise true unless the trailing cell is visible and at
	/// the final index.
	/// </summary>
	public bool NotVisibleAndLastCell() {
		if (_visibleCells == null || _visibleCells.Count == 0) {
			return true;
		}
		
		var lastVisibleCell = _visibleCells [_visibleCells.Count - 1];
		return !lastVisibleCell.visible || !(lastVisibleCell.index == _numCells - 1);
	}

	public bool VisibleAndFirstCell() {
		if (_visibleCells != null && _visibleCells.Count == 0) {
			return false;
		}
		
		var firstVisibleCell = _visibleCells [0];
		return firstVisibleCell.visible && firstVisibleCell.index == 0;
	}

	/// <summary>
	/// Appends the row after the trailing window cell, or row 0 for an empty window. A cell still
	/// needing layout is anchored with its top under the header and its bottom at (numCells -
	/// index) times the row 0 height. For example, 5 cells, index 2 and height 60 give 180. It is
	/// marked not visible until a visibility update sets it.
	/// </summary>
	public void AddCellToTheBottom(TableContainerView table) {
		TableCellView cell = null;
		if (_visibleCells.Count > 0) {
			var lastNode = _visibleCells [visibleCells.Count - 1];
			cell = table.tableDataSource.CellForRowInTableSection (table, this, lastNode.index+1);
		} else {
			cell = table.tableDataSource.CellForRowInTableSection (table, this, 0);
		}

		if (cell.needsLayout) {	
			var sectionHeaderH = (int)table.tableDelegate.HeightForHeaderInSection (table, sectionIndex);
			var numCells = table.tableDataSource.NumberOfItemsInSection (table, sectionIndex);

			cell.contentWidget.leftAnchor.absolute = 0;
			cell.contentWidget.rightAnchor.absolute = 0;
			cell.contentWidget.topAnchor.absolute = -sectionHeaderH;
			cell.contentWidget.bottomAnchor.absolute = (int)((numCells - cell.index) * table.tableDelegate.HeightForRowInSection (table, sectionIndex, 0));
			cell.contentWidget.SetAnchor (this.transform);
			cell.contentWidget.ResetAnchors ();
			cell.contentWidget.UpdateAnchors ();
			cell.contentWidget.UpdateVisibility (true, true);
			cell.visible = false;
			cell.needsLayout = false;
		}

		_visibleCells.Add (cell);
		cell.gameObject.SetActive (true);
		if (cell.contentObject && !cell.contentObject.gameObject.activeSelf) {
			cell.contentObject.gameObject.SetActive (true);
		}
	}

	public bool CanAddCellToTheTop() {
		if (_numCells == 0) {
			return false;
		}
		if (_visibleCells.Count == 0) {
			return true;
		}
		
		var firstVisibleCell = _visibleCells [0];
		if (firstVisibleCell.index == 0) {
			return false;
		}
		return firstVisibleCell.visible;
	}

	/// <summary>
	/// Prepends the row before the leading window cell. An empty window instead takes row
	/// spawned.Count - 1, or row 0 when nothing is spawned.
	/// </summary>
	public void AddCellToTheTop(TableContainerView table) {
		TableCellView cell = null;
		if (_visibleCells.Count > 0) {
			var firstNode = _visibleCells[0];
			cell = table.tableDataSource.CellForRowInTableSection(table, this, firstNode.index - 1);
		} else {
			if (cellPool.spawned.Count > 0) {
				cell = table.tableDataSource.CellForRowInTableSection(table, this, cellPool.spawned.Count - 1);
			} else {
				cell = table.tableDataSource.CellForRowInTableSection(table, this, 0);
			}
		}

		if (cell.needsLayout) {
			var sectionHeaderH = (int)table.tableDelegate.HeightForHeaderInSection(table, sectionIndex);
			var numCells = table.tableDataSource.NumberOfItemsInSection(table, sectionIndex);

			cell.contentWidget.leftAnchor.absolute = 0;
			cell.contentWidget.rightAnchor.absolute = 0;
			cell.contentWidget.topAnchor.absolute = -sectionHeaderH;
			// Unlike the bottom path, the offset uses numCells - 1 whatever the index. For
			// example, 5 cells at height 60 give 240.
			cell.contentWidget.bottomAnchor.absolute = (int)((numCells - 1) * table.tableDelegate.HeightForRowInSection (table, sectionIndex, 0));
			cell.contentWidget.SetAnchor(this.transform);
			cell.contentWidget.ResetAnchors ();
			cell.contentWidget.UpdateAnchors ();
			cell.contentWidget.UpdateVisibility (true, true);
			cell.visible = false;
			cell.needsLayout = false;
		}

		_visibleCells.Insert (0, cell);
		cell.gameObject.SetActive (true);
		if (cell.contentObject && !cell.contentObject.gameObject.activeSelf) {
			cell.contentObject.gameObject.SetActive (true);
		}
	}

	/// <summary>
	/// True only when the trailing window cell has gone invisible.
	/// </summary>
	public bool CanRemoveFromTheBottom() {
		if (_visibleCells.Count > 0 && !_visibleCells[_visibleCells.Count - 1].visible) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Requires a non-empty window. Only the content object is hidden; the cell stays spawned in
	/// the pool.
	/// </summary>
	public void RemoveCellFromTheBottom() {
		var lastCell = _visibleCells[_visibleCells.Count - 1];
		_visibleCells.RemoveAt (_visibleCells.Count - 1);

		lastCell.contentObject.gameObject.SetActive (false);
	}

	/// <summary>
	/// True only when the leading window cell has gone invisible.
	/// </summary>
	public bool CanRemoveFromTheTop() {
		if (_visibleCells.Count == 0) {
			return false;
		}

		var firstVisibleCell = _visibleCells[0];
		if (!firstVisibleCell.visible) {
			return true;
		}
		return false;
	}

	public void RemoveCellFromTheTop() {
		var firstCell = _visibleCells [0];
		_visibleCells.RemoveAt (0);

		firstCell.contentObject.gameObject.SetActive (false);
	}

	/// <summary>
	/// Checks the window first, then the spawned entry at position i as a shortcut, then scans all
	/// spawned cells. Returns null when i is not below the spawned count and the window lacks it.
	/// </summary>
	public TableCellView CellForIndex(int i) {
		foreach (TableCellView cell in _visibleCells) {
			if (cell.index == i) {
				return cell;
			}
		}
		if (i < cellPool.spawned.Count) {
			var pooledCell = cellPool.spawned[i].GetComponent<TableCellView>();
			if (pooledCell.index == i) {
				return pooledCell;
			} else {
				for (int j = 0; j < cellPool.spawned.Count; j++) {
					 pooledCell = cellPool.spawned[j].GetComponent<TableCellView>();
					if (pooledCell.index == i) {
						return pooledCell;
					}
				}
			}
		}

		return null;
	}
}
}
