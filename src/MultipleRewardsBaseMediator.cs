using UnityEngine;
using System.Collections.Generic;

namespace RalveZa
{
	/// <summary>
	/// Shared logic of the reward windows: turns reward items into grid entries by looking them up
	/// in the product catalog. Currencies get an amount cell; units, attachments and upgrades a
	/// named picture cell. Subclasses say how their view adds and lays out the cells, and by
	/// default listen to the shared title and add-item signals.
	/// </summary>
	public abstract class MultipleRewardsBaseMediator : ListenerMediator
	{
		[Inject]
		public IGameDataProvider<CatalogVO<ProductVO>> productCatalogData { get; set; }

		[Inject]
		public ShowMultipleRewardsAddItemSignal showMultipleRewardsAddItemSignal { get; set; }

		[Inject]
		public ShowMultipleRewardsAddItemsSignal showMultipleRewardsAddItemsSignal { get; set; }

		[Inject]
		public SetMultipleRewardsTitleSignal setMultipleRewardsTitleSignal { get; set; }

		protected abstract void SetRewardName(string name);
		protected abstract GameObject AddChildToGrid(InventoryCategoryBase category);
		protected abstract void AddReward(InventoryCategoryBase category, string name, string spritename, long xpAmount);
		protected abstract void UpdateGrid();
		protected abstract SpringPanel GetSpringPanel();

		protected override void RegisterListeners()
		{
			base.RegisterListeners();

			RegisterListener(setMultipleRewardsTitleSignal, SetRewardName);
			RegisterListener(showMultipleRewardsAddItemSignal, OnAddRewardItem);
			RegisterListener(showMultipleRewardsAddItemsSignal, OnAddRewardItems);
		}

		/// <summary>
		/// A window opened again starts scrolled where its content puts it, not where an old
		/// spring was heading.
		/// </summary>
		protected override void OnConfigReady()
		{
			base.OnConfigReady();

			SpringPanel spring = GetSpringPanel();
			if (spring != null)
			{
				spring.enabled = false;
			}
		}

		public void OnAddRewardItems(List<ItemVO> items)
		{
			if (items == null)
			{
				return;
			}

			foreach (ItemVO item in items)
			{
				OnAddRewardItem(item);
			}
		}

		/// <summary>
		/// Balance items from the server carry no template id, only a currency tag; they are shown
		/// as the generic currency product of that tag.
		/// </summary>
		public void OnAddRewardItem(ItemVO item)
		{
			if (item == null)
			{
				return;
			}

			string productId = item.template_id;
			if (string.IsNullOrEmpty(productId) && item.tag_ids != null)
			{
				if (item.tag_ids.Contains(CurrencyType.CURRENCY_HARD))
				{
					productId = "hard_currency_1";
				}
				else if (item.tag_ids.Contains(CurrencyType.CURRENCY_SOFT))
				{
					productId = "soft_currency_1";
				}
			}

			AddProductToGrid(productId, item.quantity);
		}

		/// <summary>
		/// Adds one cell for quantity of the product. Products missing from the catalog are logged
		/// and not shown.
		/// </summary>
		public void AddProductToGrid(string productId, long quantity)
		{
			CatalogVO<ProductVO> catalog = productCatalogData.GetData();
			ProductVO product;
			if (string.IsNullOrEmpty(productId) || catalog == null || catalog.keyedItems == null || !catalog.keyedItems.TryGetValue(productId, out product))
			{
				Logger.Error("MultipleRewards: no product in the catalog for reward " + productId);
				return;
			}

			List<string> tags = product.tag_ids ?? new List<string>();
			InventoryCategoryBase category = CategoryForTags(tags);

			if (category == InventoryCategory.CURRENCY)
			{
				CurrencyType currencyType = tags.Contains(CurrencyType.CURRENCY_HARD) ? CurrencyType.CURRENCY_HARD : CurrencyType.CURRENCY_SOFT;
				AddCurrencyReward(currencyType, quantity);
			}
			else
			{
				AddReward(category, product.name, product.id, product.experience * quantity);
			}

			UpdateGrid();
		}

		private void AddCurrencyReward(CurrencyType currencyType, long quantity)
		{
			GameObject child = AddChildToGrid(InventoryCategory.CURRENCY);
			if (child == null)
			{
				return;
			}

			GachaRewardView rewardView = child.GetComponent<GachaRewardView>();
			if (rewardView != null)
			{
				rewardView.currencyType = currencyType;
				if (rewardView.rewardLabel != null)
				{
					rewardView.rewardLabel.text = quantity.ToString("N0");
				}
				if (rewardView.rewardTexture != null)
				{
					rewardView.rewardTexture.mainTexture = currencyType.LoadCurrencyTexture();
				}
				return;
			}

			RewardCurrencyView currencyView = child.GetComponent<RewardCurrencyView>();
			if (currencyView != null)
			{
				currencyView.CountUpAmount((int)quantity, 1f);
			}
		}

		/// <summary>
		/// Currency tags win; anything that is neither a unit nor an attachment shows as an
		/// upgrade, whose cell keeps the prefab's own picture.
		/// </summary>
		protected static InventoryCategoryBase CategoryForTags(List<string> tags)
		{
			if (tags.Contains(CurrencyType.CURRENCY_SOFT) || tags.Contains(CurrencyType.CURRENCY_HARD) || tags.Contains(InventoryCategory.CURRENCY.id))
			{
				return InventoryCategory.CURRENCY;
			}
			if (tags.Contains(InventoryCategory.UNIT.id) || tags.Contains(InventoryCategory.UNITSKIN.id) || tags.Contains(InventoryCategory.UNITSENSOSKIN.id))
			{
				return InventoryCategory.UNIT;
			}
			if (tags.Contains(InventoryCategory.ATTACHMENT.id))
			{
				return InventoryCategory.ATTACHMENT;
			}
			return InventoryCategory.UPGRADE;
		}
	}
}
