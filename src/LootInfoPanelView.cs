/*
 * Toggles the loot contents object and sets the loot health bar to the fraction of capture HP that
 * remains.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class LootInfoPanelView : View
	{
		public UIProgressBar lootHealthProgressBar;
		public GameObject lootContents;

		public void Show()
		{
			lootContents.SetActive(true);
		}

		public void Hide()
		{
			lootContents.SetActive(false);
		}

		public void UpdateLootInfo(LootModel loot)
		{
			// For example, 30 of 120 gives 0.25.
			lootHealthProgressBar.value = (float)loot.captureHPCurrent / (float)loot.captureHPMax;
		}

		public void Clear()
		{
			lootHealthProgressBar.value = 0f;
		}
	}
}
