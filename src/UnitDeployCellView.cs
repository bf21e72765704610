/*
 * Fills a deploy-list cell with a unit's image, name or class label and cost, and recolours the
 * cell red for its disabled state.
 */
using System;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class UnitDeployCellView : View
	{
		public StylizedImageView unitStylizedImage;

		public LocalizedLabel nameLabel;

		public LocalizedLabel costLabel;

		public LocalizedLabel currencySign;

		public InputDetectable inputDetectable;

		public UISprite bgGradient;

		public UISprite activeSprite;

		public UISprite priceBanner;

		public UISprite[] itemsToTurnRed;

		public TriggerIDComponent triggerID;

		public ComponentedUnitModel unit { get; private set; }

		/// <summary>
		/// Texture loads only if a library is passed, into the callback; dravavik units show their
		/// name, others their class.
		/// </summary>
		public void Init(ComponentedUnitModel unit, int cost, IBundledTexturesLibrary bundledTextureLibrary = null)
		{
			this.unit = unit;
			if (bundledTextureLibrary != null)
			{
				bundledTextureLibrary.LoadUnitTexture(unit.GetVisualId(), delegate(Texture2D t)
				{
					unitStylizedImage.SetCurrentImage(t, true);
				});
			}
			// Both sides are lowercased, so any casing of dravavik matches.
			if (unit.unitClass.ToLower().Equals("dravavik".ToLower()))
			{
				nameLabel.SetLabel(unit.name);
			}
			else
			{
				nameLabel.SetLabel(unit.unitClass);
			}
			costLabel.SetLabel(cost.ToString());
			// The trigger ID is keyed by the unit's name whichever label was shown.
			triggerID.Init(unit.name);
		}

		public void SwitchToDisabledState()
		{
			costLabel.GetComponent<UILabel>().color = Color.white;
			currencySign.GetComponent<UILabel>().color = Color.red;
			activeSprite.color = Color.red;
			UISprite[] array = itemsToTurnRed;
			foreach (UISprite uISprite in array)
			{
				// Alpha is saved and restored because assigning Color.red sets it to 1. This keeps
				// each sprite's own transparency.
				float alpha = uISprite.alpha;
				uISprite.color = Color.red;
				uISprite.alpha = alpha;
			}
			// A light red: full red with green and blue at 63/255, about 0.25.
			priceBanner.color = new Color(1f, 63f / 255f, 63f / 255f, 1f);
		}
	}
}
