using System.Collections;
using RalveZa.TriggerSystem.Bridge;
using UnityEngine;

namespace RalveZa.TriggerSystem.Impl.Actions
{
	/// <summary>
	/// Holds the trigger until a purchase button is showing and can be pressed: its view is active
	/// and its button's input collider is on, which the button does once it is set owned or
	/// purchasable. Checks once a frame.
	/// </summary>
	[TriggerAction("WaitForPurchaseButtonEnabled", "Wait for purchase button", "UI", "Waits until the purchase button is enabled.", "Wait until the purchase button is enabled.")]
	public class WaitForPurchaseButtonEnabledTriggerAction : TriggerAction
	{
		public override IEnumerator Execute()
		{
			while (!IsPurchaseButtonEnabled())
			{
				yield return null;
			}
		}

		private bool IsPurchaseButtonEnabled()
		{
			BasePurchaseButtonView purchaseButton = Object.FindObjectOfType<BasePurchaseButtonView>();
			if (purchaseButton == null || !purchaseButton.isActiveAndEnabled)
			{
				return false;
			}

			DefaultButtonView button = purchaseButton.skinButton;
			if (button == null || button.inputDetectable == null)
			{
				return false;
			}

			Collider buttonCollider = button.inputDetectable.collider;
			return buttonCollider != null && buttonCollider.enabled;
		}
	}
}
