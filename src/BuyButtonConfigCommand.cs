/*
 * Builds a buy button inside the container named by the injected BuyButtonData. It puts the
 * BuyButton prefab into the emptied container and fills in the price label and currency icon. It
 * then attaches a PurchaseEntryData holding the payment the button will later request, registers
 * the button's trigger ID and announces it through the enabled signal. When the data supplies its
 * own input, the view's input and collider are switched over to it.
 */
using UnityEngine;
using strange.extensions.command.impl;

namespace RalveZa
{
	public class BuyButtonConfigCommand : Command
	{
		private const string RealCurrencyTextureName = "";

		[Inject]
		public BuyButtonData buyButtonData { get; set; }

		[Inject]
		public PurchaseButtonEnabledSignal purchaseButtonEnabledSignal { get; set; }

		public BuyButtonConfigCommand()
		{
		}

		public override void Execute()
		{
			GameObject buttonPrefab = Resources.Load("Prefabs/UI/BuyButton") as GameObject;
			if (buttonPrefab == null)
			{
				// A missing prefab ends the command before the container is touched.
				Logger.Error("Crafting button prefab not found in Prefabs/UI/BuyButton");
				Release();
				return;
			}

			buyButtonData.parentContainer.SetActive(true);
			// Clearing first keeps a single button in the container when this command runs again
			// for the same container.
			GameObjectUtil.DestroyAllChildren(buyButtonData.parentContainer.transform);
			GameObject buttonGo = NGUITools.AddChild(buyButtonData.parentContainer, buttonPrefab);
			BuyButtonView buyButtonView = buttonGo.GetComponent<BuyButtonView>();

			// price stays 0 when a store display price is used or no matching price exists, and
			// that 0 becomes the recorded payment below.
			int price = 0;
            if (!string.IsNullOrEmpty(buyButtonData.iapDisplayPrice))
            {
                // A store-formatted display price is shown exactly as given and takes precedence
                // over the price table.
                buyButtonView.currencyAmountLabel.localizedText = buyButtonData.iapDisplayPrice;
            }
            else if (buyButtonData.price.ContainsKey(buyButtonData.currencyType))
            {
                // Unit price times quantity; for example, a soft price of 150 with quantity 3
                // gives 450.
                price = (buyButtonData.price[buyButtonData.currencyType] * buyButtonData.quantity);

				if (CurrencyType.IsRealCurrency(buyButtonData.currencyType))
				{
					// Real-currency prices are held in hundredths, so 450 is divided by 100 to 4.5
					// before being formatted with no decimal places.
					buyButtonView.currencyAmountLabel.localizedText = (price/100.0f).ToString("n0");
				}
				else
				{
					buyButtonView.currencyAmountLabel.localizedText = price.ToString("n0");
				}
			}
			else
			{
				Logger.Error("Could not find price of type : "+buyButtonData.currencyType+" in price array for product : "+buyButtonData.shopEntryId);
				buyButtonView.currencyAmountLabel.localizedText = "ERROR";
			}
			
			if (buyButtonData.currencyType == CurrencyType.CURRENCY_SOFT)
			{
				buyButtonView.currencyTypeTexture.mainTexture = CurrencyType.CURRENCY_SOFT.LoadCurrencyTexture();
				buyButtonView.currencyAmountLabel.label.color = CurrencyType.CURRENCY_SOFT.textColor;
			}
			else if (buyButtonData.currencyType == CurrencyType.CURRENCY_HARD)
			{
				buyButtonView.currencyTypeTexture.mainTexture = CurrencyType.CURRENCY_HARD.LoadCurrencyTexture();
				buyButtonView.currencyAmountLabel.label.color = CurrencyType.CURRENCY_HARD.textColor;
			}
			else if (CurrencyType.IsRealCurrency(buyButtonData.currencyType))
			{
				buyButtonView.currencyTypeTexture.mainTexture = (Texture)Resources.Load<Texture2D>("UI/shopitems/");
				buyButtonView.currencyAmountLabel.label.color = Color.white;
				// Only real-currency labels are moved to the view's local origin.
				buyButtonView.currencyAmountLabel.transform.localPosition = Vector3.zero;
			}

			if (buyButtonData.showBackground == false)
			{
				buyButtonView.buttonBackground.gameObject.SetActive(false);
			}

			PurchaseEntryData purchaseEntryData = new PurchaseEntryData();
			// The payment maps the chosen currency to the total computed above.
			purchaseEntryData.payment.Add(buyButtonData.currencyType, price);
			purchaseEntryData.productRecords = buyButtonData.productRecords;
			purchaseEntryData.shopEntryId = buyButtonData.shopEntryId;
			purchaseEntryData.quantity = buyButtonData.quantity;
			buyButtonView.purchaseEntryData = purchaseEntryData;

			TriggerIDComponent triggerID = buyButtonView.buttonCollider.GetComponent<TriggerIDComponent>();
			// The component comes from the prefab rather than the injector, so its dependencies
			// are injected before Init uses them.
			injectionBinder.injector.Inject(triggerID);
			triggerID.Init(buyButtonData.shopEntryId, null, true);

			purchaseButtonEnabledSignal.Dispatch(triggerID.id);

            if (buyButtonData.inputToUse != null)
            {

                // The prefab's own collider is disabled so only the supplied input takes clicks.
                // The view is deactivated while its input and collider references are swapped,
                // then activated again.
                buyButtonView.buttonInput.GetComponent<BoxCollider>().enabled = false;
                buyButtonView.gameObject.SetActive(false);
                buyButtonView.buttonInput = buyButtonData.inputToUse;
                buyButtonView.buttonCollider = buyButtonData.inputToUse.gameObject.GetComponent<BoxCollider>();
                buyButtonView.gameObject.SetActive(true);
            }
			Release();
		}
	}
}
