/*
 * The lock overlay on an invasion. SetCost shows the unlock price with the currency's icon and
 * text colour. Unlock enables the animator and hides the cost icon, the cost label and the status
 * label. If the view is disabled after unlocking, OnDisable jumps the unlock animation to its end.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class InvasionLockView : View
	{
		public Animator unlockAnimator;
		public LocalizedLabel unlockCostLocalizedLabel;
		public LocalizedLabel statusUnlockLocalizedLabel;
		public UITexture unlockCostCurrency;
		
		public InvasionLockView()
		{
		
		}
		
	    public void SetCost(CurrencyType currencyType, string amount)
	    {
	    	unlockCostCurrency.mainTexture = currencyType.LoadCurrencyTexture();
	    	unlockCostLocalizedLabel.label.color = currencyType.textColor;
	    	unlockCostLocalizedLabel.localizedText = amount;
	    }
		
		public void Unlock()
		{
			// Enabling the animator is also what OnDisable reads as "unlocked".
			unlockAnimator.enabled = true;
			unlockCostCurrency.gameObject.SetActive(false);
			unlockCostLocalizedLabel.gameObject.SetActive(false);
			statusUnlockLocalizedLabel.gameObject.SetActive(false);

		}
		
		protected virtual void OnDisable()
		{
			if(unlockAnimator.enabled == true)
			{
				// A normalized time of 1f on layer 0 puts the animation at its last frame, so it
				// doesn't play from the start when the view comes back.
				unlockAnimator.Play("UnlockMomentAnimation", 0, 1f);
				
			}
		}
	}
}
