/*
 * Vertical NGUI scroll view for a table container. On enable it finds its table view,
 * pull-to-refresh component and spring. It forces vertical momentum-and-spring dragging and routes
 * drag-end notifications to the table's OnDragFinished. Section scrolling converts the section and
 * panel positions into panel space and springs the panel by the difference, pausing
 * pull-to-refresh for its cooldown. Dragging is damped once the clip offset goes positive, and
 * disableScrolling blocks movement entirely.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using PathologicalGames;


namespace RalveZa {
	public class TableScrollView : UIScrollView {

		public TableContainerView tableView;
		public Action<TableSectionView> onSectionScrollingFinished;

		public UIScrollViewPullToRefresh pullToRefresh;

		public bool disableScrolling = false;

		public SpringPanel spring;
		public float springStrength = 40f;

		/// <summary>
		/// Always false, so the MoveRelative damping depends only on the clip offset.
		/// </summary>
		public bool contentSizeLessThanClippingSize {
			get {
				return false;
			}
		}

		/// <summary>
		/// NGUI worldCorners run bottom-left, top-left, top-right, bottom-right. Averaging corners
		/// 0 and 2 gives the centre.
		/// </summary>
		public Vector3 panelCenter {
			get {
				var v = panel.worldCorners;
				return (v[2] + v[0])*0.5f;
			}
		}

		public Vector3 panelTop {
			get {
				var v = panel.worldCorners;
				return v[1];
			}
		}

		public Vector3 panelBottom {
			get {
				var v = panel.worldCorners;
				return v[0];
			}
		}

		virtual protected void OnEnable()
		{
			// tableView must resolve here, because the next lines bind its OnDragFinished.
			if (tableView == null) {
				tableView = GetComponentInChildren<TableContainerView> ();
			}
			if (pullToRefresh == null) {
				pullToRefresh = NGUITools.FindInParents<UIScrollViewPullToRefresh> (transform);
			}
			if (spring == null) {
				// A spring is added disabled, so the table's LateUpdate sees no spring delta until
				// SpringPanel.Begin enables it.
				spring              = gameObject.AddComponent<SpringPanel>();
				spring.enabled = false;
			}

			onDragFinished = new UIScrollView.OnDragNotification(tableView.OnDragFinished);
			
			iOSDragEmulation = false;
			movement = UIScrollView.Movement.Vertical;
			dragEffect = UIScrollView.DragEffect.MomentumAndSpring;
		}
		
		public void ScrollToCell(int section, int row, TableViewScrollPosition position, bool animated) {
		
			
		}
		
		public void ScrollToSection(TableSectionView sectionView, TableViewScrollPosition scrollPosition, bool animated, bool selectAfterScroll) {
			// Started before the early return, so pull-to-refresh pauses even when no scroll
			// happens.
			StartCoroutine(TogglePullToRefresh());

			if (!canMoveVertically || sectionView == null) {
				return;
			}

			// Both points are in panel-local space. For example, a section at y -200 and a target
			// at y 300 give a change of -500. Top alignment with a section height of 100 adds 50,
			// for a total of -450.
			var currentScrollPosition = panel.cachedTransform.InverseTransformPoint(sectionView.sectionWidget.cachedTransform.position);
			var targetScrollPosition  = panel.cachedTransform.InverseTransformPoint(WorldScrollPosition(scrollPosition));
			var change                = currentScrollPosition - targetScrollPosition;

			change += SectionViewAlignmentOffset (sectionView.sectionWidget, scrollPosition);
			change.x = 0;
			change.z = 0;

			bool ignoreTimeScale = false;
			// Any finish callback left on the reused SpringPanel is cleared.
			SpringPanel.Begin(panel.cachedGameObject, panel.cachedTransform.localPosition - change, springStrength, ignoreTimeScale).onFinished = null;
		}
		
		/// <summary>
		/// Resolves the section by list position through SectionByIndex; a miss yields null and no
		/// scroll.
		/// </summary>
		public void ScrollToSection(int section, TableViewScrollPosition scrollPosition, bool animated, bool selectAfterScroll) {
			ScrollToSection(tableView.SectionByIndex(section), scrollPosition, animated, selectAfterScroll);
		}

		public Vector3 WorldScrollPosition(TableViewScrollPosition scrollPosition) {
			if (scrollPosition == TableViewScrollPosition.TableViewScrollPositionMiddle) {
				return panelCenter;
			} else if(scrollPosition == TableViewScrollPosition.TableViewScrollPositionBottom) {
				return panelBottom;
			} else if(scrollPosition == TableViewScrollPosition.TableViewScrollPositionTop) {
				return panelTop;
			}

			// Unlisted positions map to the world origin.
			return Vector3.zero;
		}

		public Vector3 SectionViewAlignmentOffset(UIWidget sectionWidget, TableViewScrollPosition scrollPosition) {
			if (sectionWidget == null || scrollPosition == TableViewScrollPosition.TableViewScrollPositionMiddle) {
				return Vector3.zero;
			} else if (scrollPosition == TableViewScrollPosition.TableViewScrollPositionBottom) {
				return new Vector3 (-sectionWidget.width / 2f, -sectionWidget.height / 2f, 0);
			} else {
				return new Vector3 (sectionWidget.width / 2f, sectionWidget.height / 2f, 0);
			}
		}

		protected override bool shouldMove
		{
			get
			{
				if (disableScrolling) {
					return false;
				}

				return base.shouldMove;
			}
		}

		public override void MoveRelative(Vector3 relative)
		{
			if (contentSizeLessThanClippingSize || panel.clipOffset.y > 0) {
				// Past the top edge the drag is cut to 15%, so a 20-unit drag moves 3.
				relative *= 0.15f;
			}

			base.MoveRelative(relative);
		}

		/// <summary>
		/// Disables pull-to-refresh for its cooldownPeriod and then re-enables it. Does nothing
		/// when no pull-to-refresh component was found.
		/// </summary>
		public IEnumerator TogglePullToRefresh() {
			if (pullToRefresh != null) {
				pullToRefresh.enabled = false;

				yield return new WaitForSeconds(pullToRefresh.cooldownPeriod);

				pullToRefresh.enabled = true;
			}

			yield return null;
		}
	}
}
