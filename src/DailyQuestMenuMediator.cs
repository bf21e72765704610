/*
 * Fills the daily quest list once configuration is ready and handles taps on its cells; a separate
 * button opens the battles menu. The list's data source is fetched or added on the list object,
 * injected, given the quests and a cell click callback, and then displayed. After that the service
 * is told the quests were viewed.
 */
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace RalveZa
{
	public class DailyQuestMenuMediator : ListenerMediator 
	{
		public DailyQuestMenuMediator() : base(){}
			
		[Inject]
		public DailyQuestMenuView view { get; set; }

		[Inject]
		public IQuestService questService { get; set; }
		
		[Inject]
		public ITravelTrailsService trailsService { get; set; }

		[Inject]
		public strange.extensions.injector.api.IInjectionBinder injectionBinder { get; set; }

		[Inject]
		public INavigationService navigationService { get; set; }


		protected override void OnConfigReady ()
		{
			base.OnConfigReady ();

			RefreshDailyQuests (questService.DailyQuests());
		}

		protected override void RegisterListeners ()
		{
			base.RegisterListeners ();
			RegisterListener<InputDetectable>(view.battlesInputDetectable.inputClickSignal, OnBattlesClicked);
		}

		private void OnBattlesClicked(InputDetectable input){
			navigationService.PushModalView(ViewId.BATTLESMENU);
		}

		private void RefreshDailyQuests(List<QuestVO> quests)
		{
			// With no quests the list object is not activated and the viewed tag is not set.
			if(quests == null || quests.Count == 0)
			{
				return;
			}

			view.dailyQuestListView.gameObject.SetActive(true);
			DailyQuestListViewDataSource dataSourceInstance = view.dailyQuestListView.gameObject.GetAndAddIfMissingComponent<DailyQuestListViewDataSource>();
			
			// The component may be created here at runtime, so the injector is run on it by hand
			// before its data is set.
			injectionBinder.injector.Inject (dataSourceInstance);
			
			view.dailyQuestListView.dataSource = dataSourceInstance;

			if (dataSourceInstance == null) {
				Logger.Warn ("Data source of type DailyQuestListViewDataSource not found for gameObject: " + view.dailyQuestListView.ToString ());
			}

			dataSourceInstance.SetData (quests);
			dataSourceInstance.OnCellClickedOutputData = OnQuestClicked;

			view.dailyQuestListView.Display(); 

			questService.SetDailyQuestsViewedTag ();
		}

		private void OnQuestClicked(DailyQuestCellView cellView, DailyQuestCellInfo info){
			// Only completed cells react to a tap; cells in any other state ignore it.
			if (info.questState == DailyQuestState.QuestStateCompleted) {
				// Only a successful redeem updates the balance, plays the trail and marks the cell
				// redeemed; the service shows a failure itself.
				questService.RedeemQuest (info.questVO.item_id, (List<ItemVO> balance, QuestVO redeemedQuest, bool success) => {
					if (success) {
						trailsService.SetUpdateBalance(balance);
						// The trail is SoftCurrency for soft rewards and HardCurrency for any
						// other currency.
						trailsService.PlayProfileTrail(cellView.rewardTexture.gameObject, (info.rewardCurrencyType == CurrencyType.CURRENCY_SOFT) ? TrailType.SoftCurrency : TrailType.HardCurrency);
						info.questState = DailyQuestState.QuestStateRedeemed;
						cellView.SetVisualState(info.questState);
					}
				});
			}
		}

	}

}
