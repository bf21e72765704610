using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	/// <summary>
	/// The rewards window (ViewId.REWARDS): a title, a grid with one cell per reward, an Ok button
	/// and an optional button to the garage. The grid starts empty every time it is shown.
	/// </summary>
	public class MultipleRewardsView : View
	{
		public LocalizedLabel rewardName;
		public InputDetectable okButton;
		public InputDetectable garageButton;
		public UIGrid gridView;
		public GameObject attachmentRewardPrefab;
		public GameObject unitRewardPrefab;
		public GameObject currencyRewardPrefab;
		public GameObject upgradeRewardPrefab;

		protected virtual void OnEnable()
		{
			RemoveAllRewards();
		}

		public void RemoveAllRewards()
		{
			// Copied first so the grid is not changed while it is enumerated.
			List<GameObject> children = new List<GameObject>();
			foreach (Transform child in gridView.transform)
			{
				children.Add(child.gameObject);
			}

			children.ForEach(child => Destroy(child));
		}

		public void SetRewardName(string name)
		{
			rewardName.SetLabel(name);
		}

		public void SetGarageButtonEnabled(bool isEnabled)
		{
			garageButton.gameObject.SetActive(isEnabled);
		}

		public void UpdateGrid()
		{
			gridView.repositionNow = true;
		}

		public SpringPanel GetSpringPanel()
		{
			return GetComponentInChildren<SpringPanel>();
		}

		public GameObject PrefabForCategory(InventoryCategoryBase category)
		{
			if (category == InventoryCategory.UNIT)
			{
				return unitRewardPrefab;
			}
			if (category == InventoryCategory.ATTACHMENT)
			{
				return attachmentRewardPrefab;
			}
			if (category == InventoryCategory.CURRENCY || category == InventoryCategory.CEO_BAY)
			{
				return currencyRewardPrefab;
			}
			return upgradeRewardPrefab;
		}

		public GameObject AddChildToGrid(InventoryCategoryBase category)
		{
			return NGUITools.AddChild(gridView.gameObject, PrefabForCategory(category));
		}

		/// <summary>
		/// Units and attachments show their picture; currency and upgrade cells keep the prefab's.
		/// A reward that gives experience shows it too, and shoots its trail when the window closes.
		/// </summary>
		public void AddReward(InventoryCategoryBase category, string name, string spriteName, long xpAmount, IBundledTexturesLibrary bundledTextures)
		{
			GameObject rewardGO = AddChildToGrid(category);
			GachaRewardView rewardView = rewardGO.GetComponent<GachaRewardView>();

			if (rewardView != null)
			{
				if (rewardView.rewardLabel != null)
				{
					rewardView.rewardLabel.GetComponent<LocalizedLabel>().SetLabel(name);
				}

				if (category != InventoryCategory.CURRENCY && category != InventoryCategory.UPGRADE)
				{
					rewardView.SetImage(spriteName, bundledTextures);
				}

				rewardView.SetXpReward(xpAmount);
			}

			UpdateGrid();
		}
	}
}
