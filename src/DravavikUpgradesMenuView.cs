/*
 * Drives the dravavik upgrades panel. It builds one toggle tab per unit and reports tab clicks
 * through unitSelectedSignal. The selected unit is shown in the garage scene and in a lazily
 * created stats container. Before a unit's upgrade effect sequence plays, its tab is refreshed.
 * Tabs are built by a coroutine that reuses existing tab objects by index and creates more as
 * needed, one every 0.05 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
	[RequireComponent(typeof(AnimatedPresentableView))]
	[RequireComponent(typeof(UIWidget))]
	public class DravavikUpgradesMenuView : View 
	{
		[Inject]
		public IInjectionBinder injectionBinder { get; set; }

		public readonly Signal<ComponentedUnitModel> unitSelectedSignal = new Signal<ComponentedUnitModel>();

		public UpgradeLevelBadgeView corpLevelBadge;
		public DravavikUpgradeEffectSequenceView effectSequencerView;
		public AnimatedPresentableView presentableView { get; private set; }
		public UIWidget widget { get; private set; }
		public GarageSceneView garageSceneView { get; set; }

		public GarageSceneInputView garageInput;
		public UnitSkinPurchaseButtonView unitSkinPurchaseButton;
		
		
		[Header("Tabs")]
		public UnitTabButtonView unitTabPrefab;
		
		public UIScrollView tabsScrollView;
		public UIGrid tabsGrid;
		
		[Header("Dravavik Unit Container")]
		
		public GameObject dravavikInfoContainerObject;
		public GameObject dravavikInfoContainerPrefab;
		private Coroutine updateUnitsCoroutine;
		
		private UnitUpgradesUnitContainerView _dravavikUnitContainer;

		/// <summary>
		/// Created on first access under dravavikInfoContainerObject, anchored to it, subscribed to
		/// upgrade effects and injected; later calls return the same instance.
		/// </summary>
		public UnitUpgradesUnitContainerView dravavikUnitContainer
		{
			get
			{
				if (_dravavikUnitContainer == null)
				{
					GameObject dravavikInfoContainer = NGUITools.AddChild(dravavikInfoContainerObject, dravavikInfoContainerPrefab);
					_dravavikUnitContainer = dravavikInfoContainer.GetComponent<UnitUpgradesUnitContainerView>();
					// Upgrade effect requests from the container go through
					// OnStartUpgradeEffectSequence, so the matching tab is refreshed before the
					// effect plays.
					_dravavikUnitContainer.startUpgradeEffectsSignal.AddListener(OnStartUpgradeEffectSequence);
					UIWidget widget= dravavikInfoContainer.GetComponent<UIWidget>();
					widget.SetAnchor(dravavikInfoContainerObject);
					injectionBinder.injector.Inject(_dravavikUnitContainer);
				}
				return _dravavikUnitContainer;
			}
		}

		protected override void Awake()
		{
			presentableView = GetComponent<AnimatedPresentableView>();
			widget = GetComponent<UIWidget>();
			
			// The garage scene view comes from a shared prefab reference rather than from
			// injection.
			garageSceneView = UIScenePrefabRefs.instance.garageSceneView;
			
			// Anchoring to the main view happens only in play mode; the margins inset the panel 40
			// units at left, bottom and right and 170 at the top.
			if (Application.isPlaying)
			{
				UIViewControllerMetaData mainView = UINavigationController.ViewByViewId(ViewId.MAINVIEW);
				widget.SetAnchor(mainView.view.gameObject, 40, 40, -40, -170);
			}

			base.Awake();
		}
		
		void OnStartUpgradeEffectSequence (UnitUpgradesUnitContainerView unitInfoContainer)
		{
			string unitClass = unitInfoContainer.associatedUnit.unitClass;
			UnitTabButtonView[] allTabButtons = tabsGrid.GetComponentsInChildren<UnitTabButtonView>();
			// Tabs are matched by unit class, so an upgraded unit model of the same class still
			// finds its tab.
			UnitTabButtonView targetTab = allTabButtons.FirstOrDefault(t => t.associatedUnit.unitClass == unitClass);
			if (targetTab == null)
			{
				Logger.Error("Could not find tab for dravavik unit: " + unitClass);
				return;
			}
			targetTab.SetUnit(unitInfoContainer.associatedUnit);
			effectSequencerView.StartUpgradeSequence(unitInfoContainer);
		}
		
		void OnTabButtonClicked(InputDetectable input)
		{
			// The click comes from the tab's InputDetectable child, so the tab view is read from
			// its parent.
			UnitTabButtonView tabButtonView = input.transform.parent.GetComponent<UnitTabButtonView>();
			unitSelectedSignal.Dispatch(tabButtonView.associatedUnit);
		}

		public void SetUnitSelected(ComponentedUnitModel unit, Dictionary<string, UnitInventoryItemData> skinItemData)
		{
			garageSceneView.SetCurrentDravavik(unit, false);
			
			dravavikUnitContainer.ChangeUnit(unit, skinItemData, true);
		}
		
		public void PopulateTabs(List<ComponentedUnitModel> units)
		{
			// Stopping an unfinished run keeps two populations from interleaving on the same tab
			// objects.
			if (updateUnitsCoroutine != null)
			{
				StopCoroutine(updateUnitsCoroutine);
			}
			updateUnitsCoroutine = StartCoroutine(PopulateTabsCoroutine(units));
		}

		IEnumerator PopulateTabsCoroutine(List<ComponentedUnitModel> units)
		{
			//first hide all
			UnitTabButtonView[] existingTabs = tabsGrid.GetComponentsInChildren<UnitTabButtonView>(true);

			foreach (UnitTabButtonView tab in existingTabs)
			{
				tab.gameObject.SetActive(false);
			}

			UIGridRelativeCellSizing gridSizer = tabsGrid.GetComponent<UIGridRelativeCellSizing>();
			int i = 0;
			foreach (ComponentedUnitModel unit in units)
			{
				UnitTabButtonView tabButton;
				// Tabs past the existing count are created. With 2 existing tabs and 4 units, tabs
				// 0 and 1 are reused and tabs 2 and 3 are built. With 5 existing tabs and 3 units,
				// tabs 3 and 4 stay hidden.
				if (i >= existingTabs.Length)
				{
					GameObject buttonObject = NGUITools.AddChild(tabsGrid.gameObject, unitTabPrefab.gameObject);
					tabButton = buttonObject.GetComponent<UnitTabButtonView>();
					tabButton.transform.localPosition = Vector3.zero; //Need to zero this out because
					
					tabButton.widget.pivot = UIWidget.Pivot.TopRight;
					tabButton.widget.leftAnchor.target = tabsGrid.transform;
					tabButton.widget.leftAnchor.absolute = 0;
					tabButton.widget.rightAnchor.target = tabsGrid.transform;
					tabButton.widget.rightAnchor.absolute = 0;
					tabButton.presentableView.autoPresent = false;
					GUIUtils.UpdateAnchorsInAllChildren(tabButton.gameObject);
					
					// Only a newly created first tab becomes the grid's size reference.
					if (i == 0)
					{
						gridSizer.cellForSizeReference = tabButton.widget;
						gridSizer.UpdateCellSizes();
					}

					// Dragging on a tab scrolls the tab list instead of being taken by the button.
					UIDragScrollView dragScrollView = tabButton.inputDetectable.gameObject.AddComponent<UIDragScrollView>();
					dragScrollView.scrollView = tabsScrollView;
					tabButton.inputDetectable.inputClickSignal.AddListener(OnTabButtonClicked);
        	}
				else
				{
					tabButton = existingTabs[i];
					tabButton.gameObject.SetActive(true);
				}

				// All tabs share one toggle group, so turning one on turns the others off.
				tabButton.toggle.group = 33;//just some random int
				
				tabButton.SetUnit(unit);
				tabButton.presentableView.PresentView(true);
				
				if (i == 0)
				{
					tabButton.toggle.value = true;
				}

				tabsGrid.Reposition();
				// The short wait staggers the tabs, so four units take about 0.2 seconds to lay
				// out; cell sizes are updated again after each wait.
				yield return new WaitForSeconds(0.05f);
				i++;
				gridSizer.UpdateCellSizes();
			}

			// Clearing the handle on completion means PopulateTabs stops a run only while it is
			// still going.
			updateUnitsCoroutine = null;
		}
	}
}
