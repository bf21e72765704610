/*
 * Colours a stat label and shows an up or down arrow with signed bonus text for a stat modifier.
 * It also tints two aura halves with the friend or enemy colour. SetStatBonus hides the arrow and
 * bonus text for zero, and otherwise uses green for gains and red for losses. SetAuraColors maps
 * each status onto a pair of SetAuraHalf codes.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class StatModificationView : View
	{
		public UILabel originalStatLabel;

		public UISprite arrowUpDown;

		public UILabel buffLabel;

		public UISprite auraLeft;

		public UISprite auraRight;

		public Color friendColor;

		public Color enemyColor;

		public void SetStatBonus(int value)
		{
			if (value == 0)
			{
				originalStatLabel.color = new Color(1f, 1f, 1f);
				arrowUpDown.gameObject.SetActive(false);
				buffLabel.gameObject.SetActive(false);
				return;
			}
			arrowUpDown.gameObject.SetActive(true);
			buffLabel.gameObject.SetActive(true);
			Color color = new Color(0f, 1f, 0f);
			if (value > 0)
			{
				// A positive value such as 3 becomes "+3" with the arrow unflipped.
				buffLabel.GetComponent<LocalizedLabel>().localizedText = "+" + value;
				arrowUpDown.flip = UIBasicSprite.Flip.Nothing;
			}
			else
			{
				color = new Color(1f, 0f, 0f);
				// A negative value is negated and prefixed, so -3 becomes "-3", and the arrow is
				// flipped vertically.
				buffLabel.GetComponent<LocalizedLabel>().localizedText = "-" + (-value);
				arrowUpDown.flip = UIBasicSprite.Flip.Vertically;
			}
			originalStatLabel.color = color;
			buffLabel.color = color;
			arrowUpDown.color = color;
		}

		private void SetAuraHalf(UISprite aura, int status)
		{
			// Code 0 hides the half, 1 shows it in friendColor and 2 shows it in enemyColor. Any
			// other code leaves it unchanged.
			switch (status)
			{
			case 0:
				aura.gameObject.SetActive(false);
				break;
			case 1:
				aura.gameObject.SetActive(true);
				aura.color = friendColor;
				break;
			case 2:
				aura.gameObject.SetActive(true);
				aura.color = enemyColor;
				break;
			}
		}

		public void SetAuraColors(AuraIndicatorStatus status)
		{
			switch (status)
			{
			case AuraIndicatorStatus.NONE:
				SetAuraHalf(auraLeft, 0);
				SetAuraHalf(auraRight, 0);
				break;
			case AuraIndicatorStatus.FRIENDLY:
				SetAuraHalf(auraLeft, 1);
				SetAuraHalf(auraRight, 1);
				break;
			case AuraIndicatorStatus.ENEMY:
				SetAuraHalf(auraLeft, 2);
				SetAuraHalf(auraRight, 2);
				break;
			// BOTH splits the indicator: the left half is friendly and the right half is enemy.
			case AuraIndicatorStatus.BOTH:
				SetAuraHalf(auraLeft, 1);
				SetAuraHalf(auraRight, 2);
				break;
			}
		}
	}
}
