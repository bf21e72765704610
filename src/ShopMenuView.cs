using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The shop modal: one page per kind of offer (featured, currency, boosts, gacha), one tab
	/// each, and a close button. Only the current page is active, so each page's table controller
	/// loads its offers when it is shown.
	/// </summary>
	public class ShopMenuView : View
	{
		public GameObject featuredPage;
		public GameObject currencyPage;
		public GameObject boostPage;
		public GameObject gachaPage;

		public InputDetectable featuredTab;
		public InputDetectable currencyTab;
		public InputDetectable boostTab;
		public InputDetectable gachaTab;

		public InputDetectable closeButton;

		public void GoToFeatured()
		{
			ShowPage(featuredPage);
		}

		public void GoToCurrency()
		{
			ShowPage(currencyPage);
		}

		public void GoToBoost()
		{
			ShowPage(boostPage);
		}

		public void GoToGacha()
		{
			ShowPage(gachaPage);
		}

		/// <summary>
		/// The other pages are switched off before the new one comes on, and the tab of the page
		/// shown stops taking clicks.
		/// </summary>
		private void ShowPage(GameObject page)
		{
			var pages = new List<GameObject> { featuredPage, currencyPage, boostPage, gachaPage };
			var tabs = new List<InputDetectable> { featuredTab, currencyTab, boostTab, gachaTab };

			for (int i = 0; i < pages.Count; i++)
			{
				if (pages[i] != null && pages[i] != page)
				{
					pages[i].SetActive(false);
				}
			}

			for (int i = 0; i < tabs.Count; i++)
			{
				if (tabs[i] != null && tabs[i].collider != null)
				{
					tabs[i].collider.enabled = pages[i] != page;
				}
			}

			if (page != null)
			{
				page.SetActive(true);
			}
		}
	}
}
