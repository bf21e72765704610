/*
 * Root view of the upgrades menu. Awake caches its components, lists the four building tabs,
 * anchors itself to the main navigation view in play mode and sizes the tab grid before running
 * the base setup. On first access, unitUpgradesViewContainers creates one unit container per slot
 * object, connects each one's start-upgrade signal to the effect sequencer and injects its
 * dependencies. UpdateUnits spreads the per-container unit changes over frames and seconds, and a
 * new call stops the previous run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    [RequireComponent(typeof(AnimatedPresentableView))]
    [RequireComponent(typeof(UIWidget))]
    public class UnitUpgradesMenuView : View
    {

        [Inject] public IInjectionBinder injectionBinder { get; set; }

        //Component Public References//
        public UnitUpgradeEffectSequenceView effectSequencer;
        public UnitUpgradesCorpBarView corpBarView;

        [Header("Unit Info Containers")]
        public GameObject[] unitInfoContainerObjects;
        public GameObject unitInfoContainerPrefab;

        public UIGridRelativeCellSizing tabGridSizer;
        public UnitTabButtonView barracksTabButton;
        public UnitTabButtonView factoryTabButton;
        public UnitTabButtonView airportTabButton;
        public UnitTabButtonView seaportTabButton;

        [Range(0, 1)]
        public float delayBetweenUnitUpdate = .4f;

        //Component Public Properties//
        public AnimatedPresentableView presentableView { get; private set; }
        public UIWidget uiWidget { get; private set; }
        /// <summary>
        /// Filled in Awake in a fixed order (barracks, factory, airport, seaport); the effect
        /// sequence walks this list to animate tabs.
        /// </summary>
        public List<UnitTabButtonView> buildingTabButtons { get; private set; }

        /// <summary>
        /// Handle to the running staggered update, or null when idle; UpdateUnits uses it to cancel
        /// an earlier run.
        /// </summary>
        Coroutine updateUnitsCoroutine;

        //Component Private Properties//

        UnitUpgradesUnitContainerView[] _unitUpgradesViewContainers;
        public UnitUpgradesUnitContainerView[] unitUpgradesViewContainers
        {
            get
            {
                //Lazy Load the containers//
                if (_unitUpgradesViewContainers == null)
                {
                    // UpdateUnitsCoroutine indexes containers by unit position, so callers can
                    // pass at most this many units.
                    _unitUpgradesViewContainers = new UnitUpgradesUnitContainerView[unitInfoContainerObjects.Length];

                    for (int i = 0; i < unitInfoContainerObjects.Length; i++)
                    {
                        //Create, align and save the reference to the container obj//
                        var _child = NGUITools.AddChild(unitInfoContainerObjects[i], unitInfoContainerPrefab);
                        UnitUpgradesUnitContainerView container = _child.GetComponent<UnitUpgradesUnitContainerView>();
                        // Through this listener a container's upgrade request becomes
                        // StartUpgradeSequence on the shared sequencer.
                        container.startUpgradeEffectsSignal.AddListener(OnStartUpgradeEffectSequence);
                        UIWidget wid = _child.GetComponent<UIWidget>();
                        wid.SetAnchor(unitInfoContainerObjects[i]);
                        _unitUpgradesViewContainers[i] = container;

                        // Containers are created at runtime here, so their dependencies are
                        // injected through the binder's injector after the listener is attached.
                        injectionBinder.injector.Inject(container);
                    }
                }

                return _unitUpgradesViewContainers;
            }
        }

        //Component Private Methods//
        protected override void Awake()
        {
            presentableView = GetComponent<AnimatedPresentableView>();
            uiWidget = GetComponent<UIWidget>();

            buildingTabButtons = new List<UnitTabButtonView>();
            buildingTabButtons.Add(barracksTabButton);
            buildingTabButtons.Add(factoryTabButton);
            buildingTabButtons.Add(airportTabButton);
            buildingTabButtons.Add(seaportTabButton);


            //Manually place the widget in the right place since we can't use NGUI to anchor two widgets from different hierarchies//
            if (Application.isPlaying)
            {
                var navFrame = UINavigationController.ViewByViewId(ViewId.MAINVIEW);
                // In play mode the menu is anchored to the main view's game object with fixed edge
                // offsets.
                uiWidget.SetAnchor(navFrame.view.gameObject, 40, 40, -40, -170);
            }

            tabGridSizer.UpdateCellSizes();

            // The base setup runs last, after presentableView, uiWidget and the tab list are set.
            base.Awake();
        }

        void OnStartUpgradeEffectSequence(UnitUpgradesUnitContainerView unitInfoContainer)
        {
            effectSequencer.StartUpgradeSequence(unitInfoContainer);
        }

        void OnEnteredUpgradePreviewMode(UnitUpgradesUnitContainerView unitInfoContainer)
        {
            foreach (var cont in unitUpgradesViewContainers)
            {
                if (cont == unitInfoContainer || !cont.inUpgradePreviewMode) continue;
                cont.ExitUpgradeMode(false);
            }
        }

        //Component Public Methods//

        public void UpdateUnits(ComponentedUnitModel[] units, Dictionary<string, UnitInventoryItemData> inventoryData)
        {
            if(updateUnitsCoroutine != null)
            {
                // Stopping the earlier run keeps two runs from changing containers interleaved
                // when tabs switch quickly.
                StopCoroutine(updateUnitsCoroutine);
            }

            updateUnitsCoroutine = StartCoroutine(UpdateUnitsCoroutine(units, inventoryData));
        }

        IEnumerator UpdateUnitsCoroutine(ComponentedUnitModel[] units, Dictionary<string, UnitInventoryItemData> inventoryData)
        {
            for (var i = 0; i < units.Length; i++)
            {
                // Each unit waits one frame before its container changes.
                yield return null;
                unitUpgradesViewContainers[i].ChangeUnit(units[i], inventoryData);
                // There is no wait after the last unit; for example, three units give frame, unit
                // 0, 0.4s, frame, unit 1, 0.4s, frame, unit 2, about 0.8 seconds plus three
                // frames.
                if(i < units.Length - 1) { yield return new WaitForSeconds(delayBetweenUnitUpdate); }
            }
            // Reaching the end clears the handle so a later UpdateUnits has nothing to stop.
            updateUnitsCoroutine = null;
        }
    }
}
