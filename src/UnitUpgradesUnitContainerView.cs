/*
 * Presents one unit's upgrade card and switches it between two panels: an upgrade panel with level
 * badge, stats and action button, and a skins panel filled by a coroutine. ChangeUnit binds a
 * model and loads its texture and stats. EnterUpgradePreviewMode and ExitUpgradeMode toggle a
 * preview of the next level. A confirmed exit swaps in the new model and announces the card
 * through startUpgradeEffectsSignal. Mode changes dispatch refreshUpgradeButtonSignal so the
 * mediator can recompute the action button. UpdateUpgradeButtonState then sets that button to
 * recruit, fully upgraded, level-locked, or upgrade with its cost.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using RalveZa;
using strange.extensions.signal.impl;
using System.Collections;
using System.Collections.Generic;

namespace RalveZa
{
    [ExecuteInEditMode]
    [RequireComponent(typeof(UIWidget))]
    public class UnitUpgradesUnitContainerView : View
    {
        //GUI
        public UIScrollView scrollView;
        public UIDragScrollView dragScrollView;

        [Header("Image")]
        public UpgradeLevelBadgeView levelBadge;
        public StylizedImageView image;
        public UIDragScrollView imageDragScrollView;

        [Header("Name and Stats")]
        public AnimatedPresentableView upgradesPresentable;
        public UISprite chassisTypeIcon;
        public LocalizedLabel classLabel;
        public UIGridRelativeCellSizing statsGridSizer;
        public UnitUpgradesStatsContainerView unitUpgradeStatsContainer;
        public DefaultButtonView actionButton;
        public UISprite upgradeModeBgSprite;

        [Header("More Info")]
        public UnitMoreInfoButtonView unitMoreInfoButton;
        

        [Header("Skins")]
        public AnimatedPresentableView skinsPresentable;
        public UIGrid skinsContainerGrid;
        /// <summary>
        /// Set once population starts and reset whenever the upgrade panel is entered, so the skins
        /// panel rebuilds its cells each time it is reopened.
        /// </summary>
        bool skinButtonsPopulated;
        /// <summary>
        /// Handle to the running population, so re-entering the upgrade panel can stop it partway
        /// through.
        /// </summary>
        Coroutine populateSkinsCoroutine;
        public UnitSkinListViewDataSource dataSource;



        //Non-visual view setup
        public readonly Signal refreshUpgradeButtonSignal = new Signal();
        public readonly Signal skinsButtonClickedSignal = new Signal();

        //Output Signals
        public readonly Signal<UnitUpgradesUnitContainerView> startUpgradeEffectsSignal = new Signal<UnitUpgradesUnitContainerView>();


        //References
        public UIWidget widget { get; private set; }

        [Inject]
        public IBundledTexturesLibrary bundledTextures { get; set; }

        //Properties
        public ComponentedUnitModel associatedUnit { get; private set; }


        public bool inUpgradePreviewMode { get; private set; }
        public bool ownsAnySkins { get; private set; }
        public bool isViewingSkins { get; private set; }

        public Dictionary<string, UnitInventoryItemData> skinItemData { get; private set; }

        protected override void Awake()
        {
            if (Application.isPlaying)
            {
                base.Awake();
            }
            widget = GetComponent<UIWidget>();
        }

        protected override void Start()
        {
            if (Application.isPlaying)
            {
                base.Start();
            }
            // Because of ExecuteInEditMode this runs in the editor too. Only the base Start is
            // limited to play mode.
            statsGridSizer.UpdateCellSizes();
        }

        public void ChangeUnit(ComponentedUnitModel unit, Dictionary<string, UnitInventoryItemData> skinItemData, bool force = false)
        {
            this.skinItemData = skinItemData;
            unitMoreInfoButton.Init (unit.selectedSkinId);
            // Any preview is cancelled and the upgrade panel shown before the same-unit check, so
            // even a call that changes nothing resets the card's mode.
            if (inUpgradePreviewMode)
            {
                ExitUpgradeMode(false);
            }
            EnterUpgradeViewMode();
            // The same reference without force keeps the current visuals. The mediator's failure
            // revert passes force so the card is rebuilt anyway.
            if (associatedUnit == unit && !force)
            {
                return;
            }
            associatedUnit = unit;
            UnitModel vo = associatedUnit.unitModel;

            levelBadge.UpdateValues(associatedUnit.upgrade_level);
            // The old image is hidden at once and replaced when the texture load calls back.
            image.presentableView.HideView(true);

            bundledTextures.LoadUnitTexture(associatedUnit.GetVisualId(), (Texture2D texture) =>{
                image.SetCurrentImage(texture, true);
            });

            chassisTypeIcon.spriteName = GUIUtils.GetUnitChassisIconTextureName(vo.chassisType);
            classLabel.SetLabel(associatedUnit.unitClass);

            unitUpgradeStatsContainer.UpdateStats(associatedUnit);
            refreshUpgradeButtonSignal.Dispatch();
        }

        public void EnterUpgradePreviewMode(ComponentedUnitModel previewDiffUnit)
        {
            inUpgradePreviewMode = true;

            levelBadge.EnterUpgradePreviewMode();
            // Passing the preview model makes the stats show current values against the next
            // level's values.
            unitUpgradeStatsContainer.UpdateStats(associatedUnit, previewDiffUnit);
            actionButton.SetHighlightActive(true);
            actionButton.label.SetLabel("UPGRADE_CONFIRM");

            GUIUtils.SetActiveColorSwatch(upgradeModeBgSprite, ColorID.Highlighted, true, 0.06f, GoEaseType.QuadIn);
        }

        public void ExitUpgradeMode(bool upgradeConfirmed, ComponentedUnitModel newUnit = null)
        {
            inUpgradePreviewMode = false;
            // On confirm the new model becomes associatedUnit before the signal fires. The badge
            // and stats stay in their preview state here; the effect sequence's animation events
            // later update them with upgradeApplied set.
            if (upgradeConfirmed)
            {
                associatedUnit = newUnit;
                //end user interaction
                startUpgradeEffectsSignal.Dispatch(this);
            }
            else
            {
                levelBadge.ExitUpgradeMode(false);
                unitUpgradeStatsContainer.UpdateStats(associatedUnit);
            }
            actionButton.SetHighlightActive(false);

            refreshUpgradeButtonSignal.Dispatch();

            GUIUtils.SetActiveColorSwatch(upgradeModeBgSprite, ColorID.Default, true, 0.4f, GoEaseType.Linear);
        }

        public void UpdateUpgradeButtonState(UnitInventoryUnitItemData nextUpgradeData, bool ownsAnySkins, int currentCorpLevel, int requiredCorpLevel, bool hasSufficientFunds)
        {
            this.ownsAnySkins = ownsAnySkins;
            TriggerIDComponent actionButtonTriggerComp = actionButton.inputDetectable.GetComponent<TriggerIDComponent>();
            // The trigger is unregistered and the button reset to a disabled default first, so
            // each branch starts from the same state.
            actionButtonTriggerComp.UnRegister();

            actionButton.SetUseIndent(false);
            actionButton.SetButtonEnabled(false);
            actionButton.skinType = DefaultButtonView.SkinType.Default;

            if (!ownsAnySkins)
            {
                actionButtonTriggerComp.Init("button_recruit", null, true);
                actionButton.label.SetLabel("RECRUIT");
                actionButton.SetButtonEnabled(true);
                actionButton.skinType = DefaultButtonView.SkinType.Alternate;
            }
            else if (associatedUnit.upgrade_level == 5)
            {
                actionButtonTriggerComp.enabled = false;
                actionButton.label.SetLabel("FULLY_UPGRADED");
            }
            else if (currentCorpLevel < requiredCorpLevel)
            {
                actionButtonTriggerComp.enabled = false;
                // The level shown is the required level plus one. For example, a required level of
                // 2 displays 3.
                actionButton.label.SetLabel("CORP_LEVEL_X_REQUIRED", requiredCorpLevel + 1);
            }
            else
            {
                actionButtonTriggerComp.Init("button_upgrade", null, true);
                actionButton.label.SetLabel("UPGRADE");
                actionButton.SetButtonEnabled(true);
                actionButton.SetUseIndent(true);
                actionButton.InstantiateIndentContentIfNeeded();

                // The cast expects the indent content to be a currency view. The cost is drawn
                // together with the funds flag, but the button stays enabled even when funds fall
                // short; the mediator then redirects to the shop.
                DefaultButtonIndentCurrencyView currencyCostView = (DefaultButtonIndentCurrencyView)actionButton.indentContentInstance;
                currencyCostView.SetCurrencyContent(nextUpgradeData.upgradeVO.input_tag_records, hasSufficientFunds);
            }

            actionButton.isDirty = true;
        }

        public void EnterUpgradeViewMode()
        {
            isViewingSkins = false;
            upgradesPresentable.PresentView(true);
            imageDragScrollView.enabled = false;
            skinsPresentable.HideView(true);
            if (populateSkinsCoroutine != null)
            {
                StopCoroutine(populateSkinsCoroutine);
                populateSkinsCoroutine = null;
            }
            skinButtonsPopulated = false;
            // Existing skin cells are hidden here, not destroyed. The next population run destroys
            // them.
            foreach(UnitSkinButtonView skinView in skinsContainerGrid.GetComponentsInChildren<UnitSkinButtonView>())
            {
                skinView.presentableView.HideView(true);
            }

            scrollView.ResetPosition();
        }

        public void EnterSkinsViewMode()
        {
            isViewingSkins = true;
            dragScrollView.enabled = true;

            // Population starts only if it has not already run since the last visit to the upgrade
            // panel.
            if (!skinButtonsPopulated)
            {
                populateSkinsCoroutine = StartCoroutine(PopulateSkinButtonsCoroutine());
            }

            imageDragScrollView.enabled = true;
            upgradesPresentable.HideView(true);
            skinsPresentable.PresentView(true);
        }

        IEnumerator PopulateSkinButtonsCoroutine()
        {
            // The flag is set before any yield, so entering the skins panel again during the
            // coroutine does not start a second one.
            skinButtonsPopulated = true;
            GameObjectUtil.DestroyAllChildren(skinsContainerGrid.transform);

          
            //Wait a frame for destroy to take action
            yield return null;
            dataSource.ConfigureList(skinsContainerGrid.gameObject);

            skinsContainerGrid.Reposition();
           
           
            //Wait a frame for the grid to properly reposition and resize after all cells are added
            yield return null;
            UIWidget gridWidget = skinsContainerGrid.GetComponent<UIWidget>();

            // Only the first cell is used as the sizing reference for the whole grid.
            bool resizeGrid = true;
            foreach (UnitSkinCellView cell in dataSource.GetView())
            {
                // A null cell ends the loop, so any cells after it are not set up.
                if (cell == null)
                {
                    break;
                }

                if (resizeGrid)
                {
                    UIGridRelativeCellSizing gridSizer = skinsContainerGrid.GetComponent<UIGridRelativeCellSizing>();
                    if (gridSizer != null)
                    {
                        gridSizer.cellForSizeReference = cell.skinButton.widget;
                        gridSizer.UpdateCellSizes();
                    }
                    resizeGrid = false;
                }


                // Each cell forwards its drags to the outer scroll view.
                UIDragScrollView dragScrollView = cell.gameObject.AddComponent<UIDragScrollView>();
                dragScrollView.scrollView = scrollView;

                //prepare for tweens
                cell.skinButton.presentableView.autoPresent = false;
                cell.skinButton.widget.pivot = UIWidget.Pivot.Top;
                cell.skinButton.widget.depth = gridWidget.depth + 1;
                cell.skinButton.widget.width = gridWidget.width + 10;
                cell.skinButton.UpdateValues();

                // The collider centre is shifted down by half the height to match the top pivot.
                // For example, a widget 120 high puts the centre at -60.
                cell.skinButton.GetComponent<BoxCollider>().center = new Vector3(0, (-cell.skinButton.widget.height) / 2, 0);
                // Cells appear one at a time, 0.05 s apart, so ten cells take about half a second.
                // The grid is marked for repositioning before each cell is presented.
                yield return new WaitForSeconds(0.05f);
                skinsContainerGrid.repositionNow = true;
                cell.skinButton.presentableView.PresentView(true);
            }
        }
    }
}
