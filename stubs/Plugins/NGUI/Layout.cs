// Stand-in for NGUI's layout components (UIGrid, UITable, UICenterOnChild): they really place their children.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lays its children out in cells of cellWidth by cellHeight, starting at its own origin and going right
/// (Horizontal) or down (Vertical), starting a new line after maxPerLine children (0: one line).
/// </summary>
public class UIGrid : MonoBehaviour
{
	public enum Arrangement
	{
		Horizontal,
		Vertical,
	}

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool animateSmoothly;

	/// <summary>Set to lay the children out again on the next update.</summary>
	public bool repositionNow;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	/// <summary>The active children, which take a cell each, in sibling order.</summary>
	public List<Transform> GetChildList()
	{
		List<Transform> list = new List<Transform>();
		Transform t = transform;
		for (int i = 0; i < t.childCount; ++i)
		{
			Transform child = t.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				list.Add(child);
			}
		}
		return list;
	}

	/// <summary>Places every child in its cell now (animateSmoothly changes nothing headless: the end place is the same).</summary>
	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = GetChildList();
		for (int i = 0; i < children.Count; ++i)
		{
			int along = maxPerLine > 0 ? i % maxPerLine : i;
			int across = maxPerLine > 0 ? i / maxPerLine : 0;
			Transform child = children[i];
			Vector3 p = child.localPosition;
			if (arrangement == Arrangement.Horizontal)
			{
				p.x = cellWidth * along;
				p.y = -cellHeight * across;
			}
			else
			{
				p.x = cellWidth * across;
				p.y = -cellHeight * along;
			}
			child.localPosition = p;
		}
	}
}

/// <summary>
/// Lays its active children out in rows of `columns` cells (0: one row), each cell as large as the widget
/// on the child, going down from its own origin, with padding around each cell.
/// </summary>
public class UITable : MonoBehaviour
{
	public int columns;
	public Vector2 padding = Vector2.zero;

	/// <summary>Set to lay the children out again on the next update.</summary>
	public bool repositionNow;

	protected virtual void Start()
	{
		Reposition();
	}

	protected virtual void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		repositionNow = false;
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (child.gameObject.activeSelf)
			{
				children.Add(child);
			}
		}
		int perRow = columns > 0 ? columns : Mathf.Max(children.Count, 1);
		int rows = (children.Count + perRow - 1) / perRow;
		float[] columnWidths = new float[perRow];
		float[] rowHeights = new float[Mathf.Max(rows, 1)];
		for (int i = 0; i < children.Count; ++i)
		{
			Vector2 size = SizeOf(children[i]);
			columnWidths[i % perRow] = Mathf.Max(columnWidths[i % perRow], size.x);
			rowHeights[i / perRow] = Mathf.Max(rowHeights[i / perRow], size.y);
		}
		float y = 0f;
		for (int row = 0; row < rows; ++row)
		{
			float x = 0f;
			for (int column = 0; column < perRow; ++column)
			{
				int index = row * perRow + column;
				if (index >= children.Count)
				{
					break;
				}
				Transform child = children[index];
				UIWidget widget = child.GetComponent<UIWidget>();
				Vector2 offset = widget != null ? UIWidget.GetPivotOffset(widget.pivot) : new Vector2(0f, 1f);
				Vector2 size = SizeOf(child);
				Vector3 p = child.localPosition;
				p.x = x + padding.x + offset.x * size.x;
				p.y = y - padding.y - (1f - offset.y) * size.y;
				child.localPosition = p;
				x += columnWidths[column] + padding.x * 2f;
			}
			y -= rowHeights[row] + padding.y * 2f;
		}
	}

	private static Vector2 SizeOf(Transform child)
	{
		UIWidget widget = child.GetComponent<UIWidget>();
		return widget != null ? new Vector2(widget.width, widget.height) : Vector2.zero;
	}
}

/// <summary>Centres the scroll view above it on one of this object's children, by springing the panel.</summary>
public class UICenterOnChild : MonoBehaviour
{
	public delegate void OnCenterCallback(GameObject centeredObject);

	public float springStrength = 8f;
	public OnCenterCallback onCenter;

	/// <summary>Centres on the active child nearest the middle of the panel.</summary>
	public void Recenter()
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (scrollView == null || scrollView.panel == null)
		{
			return;
		}
		Vector3[] corners = scrollView.panel.worldCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Transform closest = null;
		float best = float.MaxValue;
		for (int i = 0; i < transform.childCount; ++i)
		{
			Transform child = transform.GetChild(i);
			if (!child.gameObject.activeInHierarchy)
			{
				continue;
			}
			float distance = (child.position - center).sqrMagnitude;
			if (distance < best)
			{
				best = distance;
				closest = child;
			}
		}
		CenterOn(closest);
	}

	/// <summary>Springs the scroll view so that the target sits in the middle of its panel, and reports it.</summary>
	public void CenterOn(Transform target)
	{
		UIScrollView scrollView = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (target == null || scrollView == null || scrollView.panel == null)
		{
			return;
		}
		UIPanel panel = scrollView.panel;
		Transform panelTransform = panel.cachedTransform;
		Vector3[] corners = panel.worldCorners;
		Vector3 center = (corners[0] + corners[2]) * 0.5f;
		Vector3 offset = panelTransform.InverseTransformPoint(target.position) - panelTransform.InverseTransformPoint(center);
		if (!scrollView.canMoveHorizontally)
		{
			offset.x = 0f;
		}
		if (!scrollView.canMoveVertically)
		{
			offset.y = 0f;
		}
		offset.z = 0f;
		SpringPanel.Begin(panel.cachedGameObject, panelTransform.localPosition - offset, springStrength);
		if (onCenter != null)
		{
			onCenter(target.gameObject);
		}
	}
}
