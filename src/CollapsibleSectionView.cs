/*
 * Handles one expandable section whose open state is read from scaleTweener, where a vertical
 * scale of zero means closed. ShowBeforeOpen fades the grandchildren of itemGrid in or out through
 * the animation service. HideAfterCollapse deactivates the grid once the scale reaches zero, and
 * UpdateBackground sizes the background to the grid's rows.
 */
using UnityEngine;
using System.Collections.Generic;

using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class CollapsibleSectionView : View
	{	
		const int ANIMATION_ORDER_BATCH = 5;

		public UILabel title;
		public UILabel valueLabel;
		public UILabel number;
		public Transform itemGrid;
		public UITexture background;
		public TweenScale scaleTweener;
		public GameObject collapseExpandItem;
		public GameObject clickableObject;

		[Inject]
		public IAnimationService uiAnimationService { get; set; }

		public void HideAfterCollapse()
		{
			if (this.scaleTweener.value.y == 0)
			{
				itemGrid.gameObject.SetActive(false);
			}
		}
		
		public bool IsOpen()
		{
			if (scaleTweener.value.y == 0)
			{
				return false;
			}
			return true;
		}
		
		public void UpdateBackground()
		{	
			UIGrid grid = itemGrid.gameObject.GetComponent<UIGrid>();
			// Example: 7 children, cellHeight 100 and maxPerLine 3 give 700 / 3 = 233 after the
			// int cast, and the result is capped at 1600.
			int height = itemGrid.childCount * (int)grid.cellHeight;
			if (grid.maxPerLine > 0)
			{
				height = (int)(height/(float)grid.maxPerLine);
			}
			if (height > 1600)
			{
				height = 1600;
			}
			background.height = height;
		}
		
		public void SetCollapseItemVisible(bool visible)
		{
			collapseExpandItem.SetActive(visible);
		}

		public void ShowBeforeOpen()
		{
			// Opening, or already tweening forward: the scale starts with no delay and items fade
			// from 0 to 1.
			if (this.scaleTweener.value.y == 0 || this.scaleTweener.direction == AnimationOrTween.Direction.Forward)
			{
				scaleTweener.delay = 0;

				List<Transform> children = new List<Transform>();
				foreach (Transform child in itemGrid)
				{
					foreach (Transform grandChild in child)
					{
						children.Add(grandChild);
					}
				}

				itemGrid.gameObject.SetActive(true);
				uiAnimationService.TweenItemsAlpha(children, 0.2f, 0.1f, 0.02f,  0f, 1f, ANIMATION_ORDER_BATCH);
			}
			else
			{
				List<Transform> children = new List<Transform>();
				foreach (Transform child in itemGrid)
				{
					foreach (Transform grandChild in child)
					{
						children.Add(grandChild);
					}
				}

				// Closing: the scale tween waits 0.25 s, or 0.05 s per item when there are fewer
				// than five, e.g. 0.15 s for three.
				scaleTweener.delay = 0.25f;
				if (children.Count < ANIMATION_ORDER_BATCH)
				{
					scaleTweener.delay = 0.05f * children.Count;
				}

				List<Transform> newList = new List<Transform>();
				int count = ANIMATION_ORDER_BATCH;
				if (children.Count < count)
				{
					count = children.Count;
				}
				newList.AddRange(children.GetRange(0, count));
				// The first five items fade in reverse order, followed by the rest in order, so A
				// to G becomes E D C B A F G.
				newList.Reverse();
				if (count < children.Count)
				{
					newList.AddRange(children.GetRange(count, children.Count - count));
				}

				uiAnimationService.TweenItemsAlpha(newList, 0.0f, 0.1f, 0.02f, 1f, 0f, ANIMATION_ORDER_BATCH);
			}
		}
	}
}
