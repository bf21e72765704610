using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// Sections and cells are kept in dictionaries keyed by title and grid name, and reused across
	/// populates rather than rebuilt.
	/// </summary>
	public class CollapsibleTableView : View
	{
		const int ANIMATION_ORDER_BATCH = 5;
	
		public GameObject sectionPrefab;
		public GameObject cellPrefab;
		public SpringPanel springPanel;
		public UIGrid standaloneItemGrid;	
		public float overrideHeight;
		public float overrideWidth;
		public bool expandToFill = true;
		public bool isHorizontal;
		public float centerOffset;
		
		private SetupCellDelegate setupCellDelegate;
		private GetCellIdDelegate getCellID;
		
		private Dictionary<string, GameObject> sectionByType = new Dictionary<string, GameObject>();
		private Dictionary<string, GameObject> sectionByTitle = new Dictionary<string, GameObject>();
		private Dictionary<string, Dictionary<string, GameObject>> cellByProduct = new Dictionary<string, Dictionary<string, GameObject>>();

		bool runningFirstTime = true;

		[Inject]
		public IAnimationService uiAnimationService { get; set; }
				
		public void PopulateTable(Dictionary<string, List<object>> spawnList, SetupCellDelegate setupCell, List<string> sectionOrder, List<string> sectionTypes, List<object> standaloneList, float startingYValue, GetCellIdDelegate getCellID = null, PopulateDoneCallback populateDone = null)
		{
			this.getCellID = getCellID;
			StartCoroutine(PopulateTableImpl(spawnList, setupCell, sectionOrder, sectionTypes, standaloneList, startingYValue, populateDone));
		}

		/// <summary>
		/// Waits one frame before measuring so the parent panel size is current.
		/// </summary>
		public IEnumerator PopulateTableImpl(Dictionary<string, List<object>> spawnList, SetupCellDelegate setupCell, List<string> sectionOrder, List<string> sectionTypes, List<object> standaloneList, float startingYValue, PopulateDoneCallback populateDone)
		{
			// We always update due to performance reasons
			bool updateOnly = true;

			yield return null;

			float totalWidth = GetTotalWidth();

			transform.localPosition = Vector3.zero;
			
			setupCellDelegate = setupCell;
			if (!updateOnly)
			{
				sectionByType.Clear();
			}

			UIGrid standAloneGrid = null;
			GameObject standAloneGridGo = null;
			if (updateOnly)
			{
				// Looks for an existing "StandAloneGrid" child so repeated populates reuse it.
				foreach (Transform child in transform)
				{
					if (child.name == "StandAloneGrid")
				    {
						standAloneGridGo = child.gameObject;
						standAloneGrid = child.GetComponent<UIGrid>();
					}
				}
			}
			if (standAloneGridGo == null)
			{
				standAloneGridGo = new GameObject();
				standAloneGridGo.name = "StandAloneGrid";
				standAloneGrid = standAloneGridGo.AddComponent<UIGrid>();
				standAloneGrid.arrangement = UIGrid.Arrangement.Vertical;
				standAloneGrid.animateSmoothly = true;
			
				standAloneGridGo.transform.parent = transform;
				standAloneGridGo.transform.localPosition = Vector3.zero;
				standAloneGridGo.transform.localScale = Vector3.one;	
			}
			
			if (standaloneList.Count > 0)
			{
				this.PopulateGridWithItems(standAloneGrid, standaloneList, true, updateOnly);
				
				List<Transform> children = new List<Transform>();
				foreach (Transform child in standAloneGridGo.transform)
				{
					foreach (Transform grandChild in child)
					{
						children.Add(grandChild);
					}
				}

				standAloneGridGo.gameObject.SetActive(true);
				standAloneGridGo.transform.localPosition = Vector3.zero;

				// The fade-in plays only on the first populate with standalone items.
				if (runningFirstTime)
				{
					uiAnimationService.TweenItemsAlpha(children, 0.1f, 0.2f, 0.02f, 0f, 1f, ANIMATION_ORDER_BATCH);
					runningFirstTime = false;
				}
			}
			else
			{
				GameObjectUtil.DestroyAllChildren(standAloneGridGo.transform);
			}
			
			int index = 0;
			
			// sectionTypes must be at least as long as sectionOrder, and each key must exist in
			// spawnList, or this throws.
			foreach (string key in sectionOrder)
			{
				GameObject section = this.CreateSection(Localization.Get(key).ToUpper(), spawnList[key]);
				sectionByType[sectionTypes[index]] = section;
				index++;
			}

			if (!isHorizontal)
			{
				UITable table = GetComponent<UITable>();
				if (table)
				{
					table.repositionNow = true;
				}

				springPanel.target = new Vector3(-(int)(totalWidth/2 - centerOffset), startingYValue, 0);
				springPanel.strength = 10000f;
				springPanel.enabled = true;
			}

			if (populateDone != null)
			{
				populateDone();
			}
		}
		
		/// <summary>
		/// Sends clicks to open the matching section and close all others; unknown ids close every
		/// open section.
		/// </summary>
		public void OpenSection(string id)
		{
			foreach (string key in sectionByType.Keys)
			{
				GameObject section = sectionByType[key];
				CollapsibleSectionView sectionView = section.GetComponent<CollapsibleSectionView>();
				if (!sectionView.IsOpen() && key == id)
				{
					sectionView.clickableObject.SendMessage("OnClick");
				}
				else if (sectionView.IsOpen() && key != id)
				{
					sectionView.clickableObject.SendMessage("OnClick");
				}
			}
		}
		
		/// <summary>
		/// Children are unparented before Destroy because Destroy only takes effect at the end of
		/// the frame.
		/// </summary>
		public void ClearTable()
		{
			List<Transform> children = new List<Transform>();
			foreach (Transform child in transform)
			{
				children.Add(child);
			}
			foreach (Transform child in children)
			{
				child.transform.parent = null;
				Destroy(child.gameObject);
			}
			sectionByType.Clear();
			sectionByTitle.Clear();
		}

		private float GetTotalWidth()
		{
			UIPanel collapseExpandPanel = gameObject.GetComponentInParent<UIPanel>();
			return collapseExpandPanel.width;
		}
		
		private float GetTotalHeight()
		{
			UIPanel collapseExpandPanel = gameObject.GetComponentInParent<UIPanel>();
			return collapseExpandPanel.height;
		}
		
		private GameObject SpawnSection()
		{
			GameObject section = Instantiate(sectionPrefab) as GameObject;
			section.transform.parent = transform;
			section.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			section.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
			CollapsibleSectionView sectionView = section.GetComponent<CollapsibleSectionView>();
			UISprite sprite = sectionView.clickableObject.GetComponent<UISprite>();
			sprite.width = (int)GetTotalWidth();
			return section;
		}
		
		private GameObject SpawnCell()
		{
			GameObject cell = Instantiate(cellPrefab) as GameObject;
			cell.transform.parent = transform;
			cell.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
			return cell;
		}

		/// <summary>
		/// Sections are found again by localized title, so two keys with the same title share one
		/// section.
		/// </summary>
		private GameObject CreateSection(string title, List<object> products)
		{
			GameObject section = null;
			// This is a helper to find a section for an individual product
			// We don't care,  we know which section it belongs to
			if (!sectionByTitle.ContainsKey(title))
			{
				section = SpawnSection();
				section.name = title;
				sectionByTitle[title] = section;
			}	
			else
			{
				section = sectionByTitle[title];
			}	
			
			CollapsibleSectionView sectionView = section.GetComponent<CollapsibleSectionView>();
			
			if (sectionView.number != null)
			{
				sectionView.title.GetComponent<LocalizedLabel>().SetLabel(title);
				sectionView.number.GetComponent<TurboLocalize>().key = products.Count.ToString();
				sectionView.number.GetComponent<TurboLocalize>().OnLocalize();
			}
			else
			{
				sectionView.title.GetComponent<LocalizedLabel>().SetLabel(title, ":", products.Count.ToString());
			}
			
			if (products.Count > 0)
			{
				sectionView.SetCollapseItemVisible(true);
			}
			else
			{
				sectionView.SetCollapseItemVisible(false);
			}
			
			UIGrid grid = sectionView.itemGrid.GetComponent<UIGrid>();
			grid.gameObject.name = title;
			
			bool activateCells = false;
			
			// Section used to pre-activate cells, but that is now handled in the collapseExpand
			if (sectionView.IsOpen())
			{
				activateCells = true;
				grid.gameObject.SetActive(true);
			}
			
			this.PopulateGridWithItems(grid, products, activateCells, true);
			sectionView.UpdateBackground();
			
			return section;
		}
		
		/// <summary>
		/// Cell cache is keyed by grid object name, so grids must have distinct names.
		/// </summary>
		private void PopulateGridWithItems(UIGrid grid, List<object> products, bool activateCells = false, bool updateOnly = false)
		{
			UIWidget widget = cellPrefab.GetComponent<UIWidget>();
			string gridName = grid.gameObject.name;

			// If this is the first we do this grid,  create an empty dictionary
			if (!cellByProduct.ContainsKey(gridName))
			{
				cellByProduct[gridName] = new Dictionary<string, GameObject>();
			} 
			// If the dictionary is empty or we populate for the first time or if it is due to a new session,  we always clear
			if (!updateOnly)
			{
				cellByProduct[gridName].Clear();
			}

			float cellHeight = overrideHeight > 0 ? overrideHeight : widget.height;
			float cellWidth = overrideWidth > 0 ? overrideWidth : widget.width;
			
			float totalWidth = GetTotalWidth();
			
			// If the width of the cell is half of the width of the widget,  we do two in a row
			if (cellWidth < totalWidth / 2)
			{
				int cellsInARow = (int)(totalWidth / cellWidth);
				grid.arrangement = UIGrid.Arrangement.Horizontal;
				
				grid.maxPerLine = isHorizontal ? 0 : cellsInARow;
				
				// in scroll view,  expandToFill is false,  we want scroll view fill since none static content inside
				if (expandToFill)
				{
					cellWidth += (totalWidth - cellWidth * cellsInARow)/cellsInARow;
				}
			}
			else
			{
				// Single cell,  we fill the width of the screen,  no need to calculate aspect
				if (expandToFill)
				{
					cellWidth = totalWidth;
				}
			}
			
			// Aspect settings on the prefab widget override one dimension after the width is
			// computed.
			if (widget.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnWidth)
			{
				cellHeight = cellWidth / widget.aspectRatio;
			}
			else if (widget.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
			{
				cellWidth = cellHeight * widget.aspectRatio;
			}
			
			List<string> productsFound = new List<string>();
			List<string> productSkus = new List<string>();

			// Entries whose object has been destroyed compare null and are dropped so they get
			// respawned.
			foreach (string productKey in cellByProduct[gridName].Keys)
			{
				if (cellByProduct[gridName][productKey] != null)
				{
					productsFound.Add(productKey);
				}
				else
				{
					productSkus.Add(productKey);
				}
			}

			foreach (string productSku in productSkus)
			{
				cellByProduct[gridName].Remove(productSku);
			}

			// We have to get and set this only once,  otherwise it leaves space
			if (productsFound.Count == 0)
			{
				grid.cellHeight = cellHeight;
				grid.cellWidth = cellWidth;	
			}
			
			// Iterate only the ones in the list,  otherwise we would not manage to
			// find the ones removed
			foreach (object product in products)
			{
				// Without getCellID the hash code is the key, so equal hashes share one cell.
				string sku = product.GetHashCode().ToString();
					
				if (getCellID != null)
				{
					sku = getCellID(product);
				}
				
				// We preventively spawn cells,  if the item is already there,  we don't spawn it again
				// Since the content does not change,  it is enough to only see if it already is there
				if (!cellByProduct[gridName].ContainsKey(sku))
				{
					GameObject cell = SpawnCell();
					UIWidget cellWidget = cell.GetComponent<UIWidget>();
					cellWidget.height = (int)cellHeight;
					cellWidget.width = (int)cellWidth;
					
					// We create a window that includes the cell
					// This is so we can deal with back ground images that are smaller than
					// the actual prefab size
					GameObject window = new GameObject();
					GameObjectUtil.SetLayerRecursive(window, 8);
					UIWidget windowWidget = window.AddComponent<UIWidget>();
					windowWidget.width = (int)grid.cellWidth;
					windowWidget.height = (int)grid.cellHeight;
					
					windowWidget.pivot = UIWidget.Pivot.TopLeft;
					window.transform.parent = grid.transform;
					// Uses cellHeight while windowWidget sizes use grid values that may be from an
					// earlier populate.
					window.transform.localPosition = new Vector3(0.0f, (grid.transform.childCount - 1) * -cellHeight, 0.0f);
					window.transform.localScale = Vector3.one;
					
					// The cell is placed in the middle of the window
					cell.transform.parent = window.transform;
					cell.transform.localPosition = Vector3.zero;
					cell.transform.localScale = Vector3.one;
					
					setupCellDelegate(product, cell);
					
					// Sometimes we need to activate the cells to see them getting populated
					// otherwise we only want to activate one screen worth of them at any time
					if (activateCells)
					{
						cell.SetActive(true);
					}
					
					cellByProduct[gridName][sku] = window;
				}
				
				productsFound.Remove(sku);
			}
			
			// Clean all the cells that are not in the list anymore
			foreach (string productSku in productsFound)
			{
				if (cellByProduct[gridName][productSku] == null)
				{
					continue;
				}
				
				cellByProduct[gridName][productSku].transform.parent = null;
				Destroy(cellByProduct[gridName][productSku]);
				cellByProduct[gridName].Remove(productSku);
			}			
			
			// Horizontal ones get deactivated
			// Vertical are expanded all the time
			grid.repositionNow = true;
			// Grid stays active only when cells were activated.
			if (!activateCells)
			{
				grid.gameObject.SetActive(false);
			}
		}
	}
}
