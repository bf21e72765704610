/*
 * One row in the in-progress achievements table. InitWithAchievementVO fills the name,
 * description, tier, icon, progress bar and collect button, and asks the product service for the
 * reward so the amount and currency can be shown. Each enable subscribes to the collect button
 * and, one frame later, reloads progress from the rewards service if an achievement is set;
 * disable unsubscribes. Collect sends CLAIM_INITIATED at most once per instance, and
 * AchievementsMediator forwards it to the rewards service.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.impl;

namespace RalveZa
{
	public class NewAchievementsCellView : View
	{
		public LocalizedLabel achievementName;
		public LocalizedLabel achievementDescription;
		public InputDetectable collectButton;
		public LocalizedLabel collectButtonLabel;
		public UITexture achievementTexture;
		public LocalizedLabel tierLabel;
		public List<LocalizedLabel> rewardLabels;
		public UISlider progressSlider;
		public UILabel progressSliderLabel;
		public UITexture rewardTexture;
		public UILabel rewardAmountLabel;
		/// <summary>
		/// Null until the first InitWithAchievementVO; RefreshData skips the refresh while it is
		/// null.
		/// </summary>
		AchievementVO achievementVO;
		/// <summary>
		/// Never reset, so a re-initialized instance still won't send a second claim.
		/// </summary>
		private bool claimed = false;

		[Inject]
		public AchievementOperationSignal claimAchievement { get; set; }
		
		[Inject]
		public IProductService productService { get; set; }
		
		[Inject]
		public IRewardsService rewardsService { get; set; }

		protected override void Start()
		{
			base.Start();
		}
		
		protected void OnEnable()
		{
			// Paired with the removal in OnDisable, so repeated enables don't add the handler more
			// than once.
			collectButton.inputClickSignal.AddListener(OnCollect);
			StartCoroutine(RefreshData());
		}

		private IEnumerator RefreshData()
		{
			yield return null;
			if (achievementVO != null)
			{
				var progress = rewardsService.GetAchievementProgress(achievementVO);
				InitWithAchievementVO(achievementVO, progress);
			}
		}

		protected void OnDisable()
		{
			collectButton.inputClickSignal.RemoveListener(OnCollect);
		}

		public void InitWithAchievementVO(AchievementVO vo, float progress)
		{
			this.achievementVO = vo;
			this.achievementName.SetLabel(vo.name);
			this.achievementDescription.SetLabel(vo.description);
			this.SetReward(vo);
			// Tier 2 gives SILVER and tier 3 gives GOLD; any other value, including 1 or 0, gives
			// BRONZE.
			string tierString = Localization.Get ("BRONZE");
			if (this.achievementVO.tier == 2) {
				tierString = Localization.Get ("SILVER");
			} else if (this.achievementVO.tier == 3) {
				tierString = Localization.Get ("GOLD");
			} 
			// The icon path is built from group_id: group "g" loads "UI/achievements/g".
			// Resources.Load returns null when there is no such asset.
			this.achievementTexture.mainTexture = Resources.Load<Texture2D>("UI/achievements/" + vo.group_id);
			this.tierLabel.SetLabel(tierString);
			
			// Progress is capped only at the top: 1.5 becomes 1.0 and shows "100%", while 0.456
			// shows "46%".
			if (progress > 1.0f)
			{
				progress = 1.0f;
			}

			this.progressSlider.value = progress;
			progressSliderLabel.GetComponent<LocalizedLabel>().SetLabel(
				Mathf.RoundToInt(progress * 100) + "%"
			);
			
			// Below 1.0 the collider is turned off so the button can't be tapped; exactly 1.0
			// turns it back on.
			if (progress < 1.0f)
			{
				this.collectButtonLabel.SetLabel("INCOMPLETED_BUTTON");
				BoxCollider boxCollider = this.collectButton.gameObject.GetComponent<BoxCollider>();
				boxCollider.enabled = false;
			}
			else
			{
				this.collectButtonLabel.SetLabel("COLLECT_BUTTON");		
				BoxCollider boxCollider = this.collectButton.gameObject.GetComponent<BoxCollider>();
				boxCollider.enabled = true;
			}
		}
		
		private void SetReward(AchievementVO vo)
		{			
			// Only the first reward entry id is requested. The reply arrives in OnProductReceived.
			productService.RequestProductEntry(
				vo.reward_entry_ids[0],
				null,
				OnProductReceived
			);
		}
		
		private void OnProductReceived(GetProductEntryResponseVO productResponse, bool success)
		{
			// Every product record overwrites the same amount label, colour and icon, so the last
			// record is what shows.
			foreach (var entry in productResponse.items)
			{
				foreach (var record in entry.product_records)
				{
					if (this.rewardAmountLabel == null)
					{
						continue;
					}
					
					rewardAmountLabel.GetComponent<LocalizedLabel>().localizedText = record.quantity.ToString();
					
					// The currency type is taken from the record's product id and gives both the
					// text colour and the icon.
					CurrencyType type = CurrencyType.GetTypeByProductId(record.id);

					rewardAmountLabel.color = type.textColor;
					
					rewardTexture.mainTexture = type.LoadCurrencyTexture();		
				}
			}
		}
		
		private void OnCollect(InputDetectable input)
		{
			// The flag blocks repeated taps after the first, whatever the result of the claim.
			if(!claimed)
			{
				claimAchievement.Dispatch(AchievementOperationType.CLAIM_INITIATED, this.achievementVO);
				claimed = true;
			}
		}
	}
}
