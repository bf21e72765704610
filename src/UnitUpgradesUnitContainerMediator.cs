/*
 * Drives one unit's upgrade card. It routes image and action-button clicks into switching between
 * the upgrade and skins panels, previewing the next upgrade, or confirming it. It also listens to
 * the shared upgrade-requested and upgraded signals to keep the card in step with the result.
 * Confirming checks payment, sends the request, and immediately moves the view onto the upgraded
 * model. A snapshot of the owned unit, taken when the request signal arrives, lets a failed
 * upgrade restore the old model. The action button is recomputed from the next upgrade's cost, the
 * HQ level and skin ownership whenever the view dispatches its refresh signal.
 */
using System.Linq;
using strange.extensions.signal.impl;
using UnityEngine;

namespace RalveZa
{
    public class UnitUpgradesUnitContainerMediator : ListenerMediator
    {
        public readonly Signal<UnitUpgradesUnitContainerView> upgradePreviewSignal = new Signal<UnitUpgradesUnitContainerView>();


        [Inject]
        public UnitUpgradesUnitContainerView view { get; set; }


        [Inject]
        public INavigationService navigationService { get; set; }


        [Inject]
        public IUnitInventoryService unitInventoryService { get; set; }

        [Inject]
        public IEntityUpgradeService entityUpgradeService { get; set; }

        [Inject]
        public IComponentedUnitFactory componentedUnitFactory { get; set; }

        [Inject]
        public IUpgradeDataProvider upgradeData { get; set; }


        [Inject]
        public IPurchaseService purchaseService { get; set; }

        [Inject]
        public IXPService xpService { get; set; }


        [Inject]
        public UnitUpgradeRequestedSignal unitUpgradeRequestedSignal { get; set; }

        [Inject]
        public UnitUpgradedSignal unitUpgradedSignal { get; set; }

        [Inject]
        public UnitSkinButtonClickedSignal unitSkinButtonClickedSignal { get; set; }

        [Inject]
        public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }


        //Services
        [Inject]
        public IAudioService audioService { get; set; }


        /// <summary>
        /// Snapshot of the owned unit, captured when an upgrade for this card's class is requested.
        /// It is used to revert on failure and cleared on success.
        /// </summary>
        ComponentedUnitModel unitBeforeUpgrade;


        protected override void OnConfigReady()
        {
            base.OnConfigReady();
            // The view's data source gets its injected members here, once config is ready, and its
            // cell-click output is then routed to this mediator.
            injectionBinder.injector.Inject(view.dataSource);
            view.dataSource.OnCellClickedOutputData = OnSkinButtonClicked;

        }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();
            RegisterListener<ComponentedUnitVO>(unitUpgradeRequestedSignal, OnUnitUpgradeRequested);
            RegisterListener<ComponentedUnitVO, bool>(unitUpgradedSignal, OnUnitUpgraded);
            RegisterListener(view.refreshUpgradeButtonSignal, OnRefreshUpgradeButtonState);

            RegisterListener(view.image.inputDetectable.inputClickSignal, OnImageClicked);
            RegisterListener(view.actionButton.inputDetectable.inputClickSignal, OnActionButtonClicked);
        }

        private void OnUnitUpgradeRequested(ComponentedUnitVO unit)
        {
            audioService.PlayDefaultButtonClickSound();
            // Every card hears every upgrade request, so only the card whose class matches takes
            // the snapshot. The dictionary indexer throws if the class is not in ownedUnits.
            if(unit.unit_class == view.associatedUnit.unitClass)
            {
                unitBeforeUpgrade = unitInventoryService.ownedUnits[unit.unit_class];
            }
        }

        private void OnUnitUpgraded(ComponentedUnitVO unit, bool success)
        {
            
            if (unit.unit_class == view.associatedUnit.unitClass)
            {
                // On failure the view is forced back to the snapshot, even if it is the same
                // reference, keeping the current skin data.
                if (!success)//revert the unit to what it was before
                {
                    if (unit.unit_class == view.associatedUnit.unitClass)
                    {
                        view.ChangeUnit(unitBeforeUpgrade, view.skinItemData, true);
                    }
                }
                else
                {
                    // On success the snapshot is dropped and the button is recomputed for the next
                    // level.
                    unitBeforeUpgrade = null;
                    OnRefreshUpgradeButtonState();
                }
            }
        }

        private void OnImageClicked(InputDetectable input)
        {
            audioService.PlayDefaultButtonClickSound();
            // Clicking the image cancels a pending preview first, then toggles between the upgrade
            // and skins panels.
            if (view.inUpgradePreviewMode)
            {
                ExitUpgradeMode(false);
            }

            if (view.isViewingSkins)
            {
                EnterUpgradeViewMode();
            }
            else
            {
                EnterSkinsViewMode();
            }
        }

        private void ExitUpgradeMode(bool upgradeConfirmed, ComponentedUnitModel newUnit = null)
        {
            view.ExitUpgradeMode(upgradeConfirmed, newUnit);
        }

        private void EnterUpgradeViewMode()
        {
            view.EnterUpgradeViewMode();
        }

        private void EnterSkinsViewMode()
        {
            // The skin list is fed the keys of the unit's visual ids before the panel opens.
            view.dataSource.SetData(view.associatedUnit.vo.visual_ids.Keys.ToList());
            view.EnterSkinsViewMode();
        }

        private void OnActionButtonClicked(InputDetectable input)
        {
            audioService.PlayDefaultButtonClickSound();
            // Without any owned skin the button acts as recruit: the image flinches and the skins
            // panel opens instead of an upgrade step.
            if (!view.ownsAnySkins)//we need to request the unit first
            {
                view.image.Flinch();
                EnterSkinsViewMode();
                return;
            }

            // The first press previews the next level. A second press, made while preview mode is
            // on, confirms it.
            if (view.inUpgradePreviewMode)
            {
                OnUpgradeConfirm();
            }
            else
            {
                OnUpgradePreview();
            }
        }

        private void OnRefreshUpgradeButtonState()
        {
            // The next upgrade's item data, the HQ level and the payment check all feed the view's
            // choice of button. These lookups use dictionary indexers, so a missing next id or a
            // missing "HQ" entry throws.
            ComponentedUnitVO nextVO = entityUpgradeService.GetNextUpgrade(view.associatedUnit.vo);
            UnitInventoryUnitItemData nextUpgradeData = unitInventoryService.unitDataLookup[nextVO.id];
            ComponentedUnitModel HQ = unitInventoryService.ownedBuildings["HQ"];
            int currentCorpLevel = HQ.upgrade_level;
            int requiredCorporLevel = entityUpgradeService.GetCorpLevelRequired(nextVO);
            bool hasSufficientFunds = purchaseService.ValidatePayment(nextUpgradeData.upgradeVO.input_tag_records);

            bool ownsAnySkins = unitInventoryService.OwnsAnySkins(view.associatedUnit.vo);
            view.UpdateUpgradeButtonState(nextUpgradeData, ownsAnySkins, currentCorpLevel, requiredCorporLevel, hasSufficientFunds);
        }

        private void OnUpgradePreview()
        {
            ComponentedUnitModel nextUpgradeModel = GetNextUpgrade(view.associatedUnit);

            view.EnterUpgradePreviewMode(nextUpgradeModel);
        }

        private void OnUpgradeConfirm()
        {
            ComponentedUnitModel nextUpgradeModel = GetNextUpgrade(view.associatedUnit);
            UnitInventoryUnitItemData nextUpgradeData = unitInventoryService.unitDataLookup[nextUpgradeModel.id];

            // Insufficient funds open the shop modal and leave preview mode unchanged.
            if (!purchaseService.ValidatePayment(nextUpgradeData.upgradeVO.input_tag_records))
            {
                navigationService.PushModalView(ViewId.SHOP);
                return;
            }


            UpgradeEntryData upgradeData = new UpgradeEntryData();
            upgradeData.upgrade_id = nextUpgradeModel.id;
            // The request is sent and the view leaves preview mode with the upgraded model right
            // away, without waiting for the callback. A failed result handled in OnUnitUpgraded
            // reverts the card to the snapshot.
            entityUpgradeService.RequestUpgrade(upgradeData, UpgradeRequestCallback);

            view.ExitUpgradeMode(true, nextUpgradeModel);
        }

        void OnSkinButtonClicked(UnitSkinCellView cell, UnitSkinCellInfo info)
        {
            audioService.PlayDefaultButtonClickSound();
            unitSkinButtonClickedSignal.Dispatch(cell, info);
        }

        private ComponentedUnitModel GetNextUpgrade(ComponentedUnitModel unit)
        {
            ComponentedUnitVO nextUpgradeVO = entityUpgradeService.GetNextUpgrade(unit.vo);
            // A fresh model is built from the next upgrade's data and keeps the current selected
            // skin, so the preview and the upgraded card share the same look.
            ComponentedUnitModel upgrade = componentedUnitFactory.CreateComponentedUnit(nextUpgradeVO);
            upgrade.selectedSkinId = unit.selectedSkinId;

            return upgrade;
        }

        private void UpgradeRequestCallback(UpgradeResponseVO upgradeTransaction, bool success)
        {
            // This callback only logs. The card is reverted in OnUnitUpgraded, not here.
            if (!success)
            {
                Debug.LogWarning("Upgrade failed, revert UI to previous state");
            }
            else
            {
                if (upgradeTransaction.updated_inventory_items != null)
                    Debug.Log("upgradeTransaction.updated_inventory_items: \n" + string.Join("\n", upgradeTransaction.updated_inventory_items.Select(i => i.ToString()).ToArray()));
                if (upgradeTransaction.items != null)
                    Debug.Log("upgradeTransaction.items: \n" + string.Join("\n", upgradeTransaction.items.Select(i => i.ToString()).ToArray()));
                if (upgradeTransaction.deleted_inventory_items != null)
                    Debug.Log("upgradeTransaction.deleted_inventory_items: \n" + string.Join("\n", upgradeTransaction.deleted_inventory_items.Select(i => i.ToString()).ToArray()));
            }
        }
    }
}
