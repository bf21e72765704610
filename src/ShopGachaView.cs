using UnityEngine;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The shop's gacha page: the capsule offer with one buy button slot per currency. The soft
	/// slot buys the basic capsule, the hard slot the premium one.
	/// </summary>
	public class ShopGachaView : View
	{
		public LocalizedLabel titleLabel;
		public LocalizedLabel descriptionLabel;
		public GameObject softCurrencyBuyContainer;
		public GameObject hardCurrencyBuyContainer;

		public void SetOffer(ProductEntryVO offer)
		{
			titleLabel.SetLabel(offer.name);
			descriptionLabel.SetLabel(offer.description);
		}

		/// <summary>
		/// Both slots are emptied and hidden until an offer's buttons are configured into them.
		/// </summary>
		public void ClearBuyButtons()
		{
			GameObjectUtil.DestroyAllChildren(softCurrencyBuyContainer.transform);
			GameObjectUtil.DestroyAllChildren(hardCurrencyBuyContainer.transform);
			softCurrencyBuyContainer.SetActive(false);
			hardCurrencyBuyContainer.SetActive(false);
		}
	}
}
