using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The buy button that BuyButtonConfigCommand places in a container: it shows the price and,
	/// when its input is clicked, asks for the purchase described by purchaseEntryData. The input
	/// is listened to while the button is enabled, so an owner that swaps buttonInput toggles the
	/// button off and on to move the listener.
	/// </summary>
	public class BuyButtonView : View
	{
		[Inject]
		public PurchaseSignal purchaseSignal { get; set; }

		public LocalizedLabel currencyAmountLabel;
		public UITexture currencyTypeTexture;
		public UISprite buttonBackground;
		public BoxCollider buttonCollider;
		public InputDetectable buttonInput;

		public PurchaseEntryData purchaseEntryData;

		private InputDetectable listenedInput;

		protected virtual void OnEnable()
		{
			if (buttonInput != null)
			{
				listenedInput = buttonInput;
				listenedInput.inputClickSignal.AddListener(OnBuyClicked);
			}
		}

		protected virtual void OnDisable()
		{
			if (listenedInput != null)
			{
				listenedInput.inputClickSignal.RemoveListener(OnBuyClicked);
				listenedInput = null;
			}
		}

		/// <summary>
		/// Clicks before the command has filled in the purchase, or before injection, are ignored.
		/// </summary>
		private void OnBuyClicked(InputDetectable input)
		{
			if (purchaseEntryData == null || purchaseSignal == null)
			{
				Logger.Warn("BuyButtonView: clicked before it was configured");
				return;
			}

			purchaseSignal.Dispatch(purchaseEntryData);
		}
	}
}
