using UnityEngine;
using System;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// One cell of a TableContainerView's section. Cells are pooled: the section spawns one, calls
	/// PrepareForReuse, then gives it a row through index. contentWidget is what the table lays out
	/// and animates; contentObject is switched off when the cell scrolls out of the window.
	/// </summary>
	public class TableCellView : View
	{
		public UIWidget contentWidget;
		public GameObject contentObject;

		/// <summary>
		/// Set by the table once the content widget is in view; a new or reused cell starts unseen.
		/// </summary>
		public bool visible;

		/// <summary>
		/// Cleared by the table after it has anchored the content widget for the cell's row.
		/// </summary>
		public bool needsLayout = true;

		public Action<TableCellView> cellSelected;
		public Action<TableCellView> cellDeleted;
		public Action<TableCellView> indexUpdated;

		private int _index = -1;

		/// <summary>
		/// The row the cell shows; -1 while it holds none. Setting a new row tells indexUpdated.
		/// </summary>
		public int index
		{
			get
			{
				return _index;
			}
			set
			{
				if (_index == value)
				{
					return;
				}

				_index = value;

				if (indexUpdated != null)
				{
					indexUpdated(this);
				}
			}
		}

		/// <summary>
		/// Clears what the previous row left: the callbacks (the new owner sets its own), the row,
		/// the layout and visibility flags, and the slide and fade of a delete animation.
		/// </summary>
		public virtual void PrepareForReuse()
		{
			cellSelected = null;
			cellDeleted = null;
			indexUpdated = null;

			_index = -1;
			visible = false;
			needsLayout = true;

			if (contentWidget != null)
			{
				contentWidget.alpha = 1f;
				contentWidget.transform.localPosition = Vector3.zero;
			}
		}

		/// <summary>
		/// For the cell's own input: reports the tap to whoever owns the cell now.
		/// </summary>
		public void Select()
		{
			if (cellSelected != null)
			{
				cellSelected(this);
			}
		}

		/// <summary>
		/// For the cell's own delete control: asks the owner to remove the row.
		/// </summary>
		public void Delete()
		{
			if (cellDeleted != null)
			{
				cellDeleted(this);
			}
		}

		protected override void OnDestroy()
		{
			cellSelected = null;
			cellDeleted = null;
			indexUpdated = null;

			base.OnDestroy();
		}
	}
}
