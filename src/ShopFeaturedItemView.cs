/*
 * Exposes the promo item's labels, background texture, info and buy inputs and middle buy slot;
 * Init sets the title and description labels.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class ShopFeaturedItemView : View
	{
		public LocalizedLabel titleLabel;
		public LocalizedLabel descriptionLabel;
		public UITexture bg;
		public InputDetectable infoInputDetectable;
		public InputDetectable buyInputDetectable;
		public UIWidget slotMiddleBuyContainer;

		public void Init(string title, string description)
		{
			titleLabel.SetLabel (title);
			descriptionLabel.SetLabel (description);
		}
	}
}
