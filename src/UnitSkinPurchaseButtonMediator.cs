/*
 * Handles taps on a standalone skin purchase button. An unowned skin is bought through
 * PurchaseSignal; an owned one is set as the selected skin by its product id. This mediator does
 * not listen for purchase completion, so nothing here changes the button's state after buying or
 * selecting.
 */
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class UnitSkinPurchaseButtonMediator : ListenerMediator, IRewardsHandler
	{
		[Inject]
		public UnitSkinPurchaseButtonView view { get; set; }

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
		}

		void OnSkinButtonClicked(InputDetectable input)
		{
			ProductEntryVO entry = unitInventoryService.skinDataLookup[view.unitSkinInfo.skinID].productEntryVO;
			if (!view.unitSkinInfo.isOwned)
			{
				PurchaseEntryData purchaseEntryData = new PurchaseEntryData();
				purchaseEntryData.payment = view.unitSkinInfo.price;
				purchaseEntryData.productRecords = entry.product_records;
				purchaseEntryData.shopEntryId = entry.id;
				purchaseEntryData.quantity = 1;
				purchaseEntryData.rewardsHandler = this;

				purchaseSignal.Dispatch(purchaseEntryData);
			}
			else
			{
				unitInventoryService.SetSelectedSkin(entry.productId);
			}
		}
		/// <summary>
		/// Required by IRewardsHandler, since this mediator passes itself as the handler; rewards
		/// have no effect here.
		/// </summary>
		public void HandleRewards(string itemId, long itemQuantity) {}
	}
}
