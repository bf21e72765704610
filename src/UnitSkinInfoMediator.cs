/*
 * Handles taps on the skin info page's button. Each tap plays the model's attack animation and the
 * smiley particles, then buys the skin if it is not owned or selects and equips it if it is. A
 * purchase goes out through PurchaseSignal with this mediator as rewards handler, and each reward
 * it receives plays the burst particles. On PurchaseCompleteSignal the smiley particles stop, and
 * the button either returns to its buy state or the skin is selected and shown as equipped.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
    public class UnitSkinInfoMediator : ListenerMediator, IRewardsHandler
    {
        [Inject]
        public UnitSkinInfoView view { get; set; }

        [Inject]
        public INavigationService navigationService { get; set; }

        [Inject]
        public PurchaseSignal purchaseSignal { get; set; }

        [Inject]
        public PurchaseCompleteSignal purchaseCompleteSignal { get; set; }

        [Inject]
        public IUnitInventoryService unitInventoryService { get; set; }

        protected override void RegisterListeners()
        {
            base.RegisterListeners();  
            RegisterListener(view.skinButton.inputDetectable.inputClickSignal, OnSkinButtonClicked);
            RegisterListener(purchaseCompleteSignal, OnPurchaseComplete);
        }

        void OnSkinButtonClicked(InputDetectable input)
        {
            view.modelScalerView.PlayAttackAnimation();
            view.smileyParticles.Play();

            // Both branches need the product entry, so it is looked up from the skin id before the
            // owned check.
            ProductEntryVO entry = unitInventoryService.skinDataLookup[view.unitSkinInfo.skinID].productEntryVO;
            if (!view.unitSkinInfo.isOwned)
            {
                PurchaseEntryData purchaseEntryData = new PurchaseEntryData();
                purchaseEntryData.payment = view.unitSkinInfo.price;
                purchaseEntryData.productRecords = entry.product_records;
                purchaseEntryData.shopEntryId = entry.id;
                // One skin per purchase, paid with the cell's price map as it is.
                purchaseEntryData.quantity = 1;
                purchaseEntryData.rewardsHandler = this;

                purchaseSignal.Dispatch(purchaseEntryData);
            }
            else
            {
                // The owned path selects by entry.productId, while purchase completion selects by
                // skinID.
                unitInventoryService.SetSelectedSkin(entry.productId);
                view.SetSelected();
            }
        }

        /// <summary>
        /// Runs for every PurchaseCompleteSignal dispatch while this mediator is registered; the
        /// items list is not read.
        /// </summary>
        void OnPurchaseComplete(List<ItemVO> items, bool success)
        {
            view.smileyParticles.Stop();
            if (!success)
            {
                // On failure the button goes back to the purchasable label and price.
                view.SetPurchasable(view.unitSkinInfo.price);
                return;
            }
            unitInventoryService.SetSelectedSkin(view.unitSkinInfo.skinID);
            view.SetSelected();
        }

        public void HandleRewards(string itemId, long itemQuantity)
        {
            view.burstParticles.Play();
        }
    }
}
