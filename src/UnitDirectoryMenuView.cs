/*
 * Lays out and reveals the skin directory grid. Awake anchors the widget inside the main view when
 * playing. Init starts a coroutine that clears the grid, waits a frame, lets the data source build
 * cells into it and repositions them. After another frame it makes the panel visible and presents
 * each cell's button in turn, 0.05 seconds apart.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using System.Collections;
using System;
using System.Collections.Generic;

namespace RalveZa
{
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    public class UnitDirectoryMenuView : View
    {
        public LocalizedLabel skinsCollectedLabel;
        public UIScrollView scrollView;
        public UIGrid skinsContainerGrid;

		[Header("Skins Content")]
		public UnitSkinButtonView skinButtonPrefab;
		public UnitSkinListViewDataSource dataSource;
        [Range(0, 1)]
        public float delayBetweenUnitButtonPresents = 0.2f;

        [Inject]
        public IUnitInventoryService unitInventory { get; set; }

        public AnimatedPresentableView presentableView { get; private set; }
        public UIWidget uiWidget { get; private set; }

        protected override void Awake()
        {
            this.presentableView = GetComponent<AnimatedPresentableView>();
            this.uiWidget = GetComponent<UIWidget>();

            // Skipped in edit mode. The NGUI offsets are left 40, bottom 40, right -40 and top
            // -170, leaving a wider margin at the top than on the other sides.
            if (Application.isPlaying)
            {
                UIViewControllerMetaData mainView = UINavigationController.ViewByViewId(ViewId.MAINVIEW);
                uiWidget.SetAnchor(mainView.view.gameObject, 40, 40, -40, -170);
            }
            base.Awake();
        }

		public void Init()
		{
			StartCoroutine(DisplayCoroutine());
		}

		private IEnumerator DisplayCoroutine() 
		{
			GameObjectUtil.DestroyAllChildren(skinsContainerGrid.transform);
			// Gives the destroyed children a frame to go away before new cells are added and the
			// grid repositions.
			yield return null;

			dataSource.ConfigureList(skinsContainerGrid.gameObject);
			skinsContainerGrid.Reposition();

			yield return null;

			scrollView.panel.alpha = 1;
			var gridWidget = skinsContainerGrid.GetComponent<UIWidget>();
			foreach (var cell in dataSource.GetView())
			{
				// A null cell ends the loop, so any cells after it are never presented.
				if (cell == null)
					break;
				//add the drag scroll view to the cell
				var dragScrollView = cell.gameObject.AddComponent<UIDragScrollView>();
				dragScrollView.scrollView = scrollView;

				//hide and config the button
				cell.skinButton.presentableView.autoPresent = false;

				//set boilerplate values
				cell.skinButton.widget.pivot = UIWidget.Pivot.TopLeft;
				// One above the grid widget so the button draws over it.
				cell.skinButton.widget.depth = gridWidget.depth + 1;

				cell.skinButton.UpdateValues();

				// Staggers the reveal: ten cells take about half a second until the last one
				// presents.
				yield return new WaitForSeconds(0.05f);
				cell.skinButton.presentableView.PresentView(true);

			}

		}
    }
}
