using System.Collections.Generic;
using Newtonsoft.Json;

namespace RalveZa {
	/// <summary>
	/// Quest type, state and catalog tag strings.
	/// </summary>
	public class QuestConstants {
		public static string QUEST_LOGIN = "quest_login";
		public static string QUEST_DAILY = "quest_daily";
		public static string QUEST_STATE_READY = "quest_state_ready";
		public static string QUEST_STATE_LOCKED = "quest_state_locked";
		public static string QUEST_STATE_COMPLETED = "quest_state_completed";
		public static string QUEST_CATALOG_TAG_ID = "quest";
		public static string QUEST_VIEWED_TAG_ID = "quest_viewed";
	}

	/// <summary>
	/// Quest with its goals, progress, rewards and lock time.
	/// </summary>
	public class QuestVO : IIdentifiable {
		public string item_id;
		public long date_created;
		public string type;
		public string state;
		public long time_lock;
		public Dictionary<string,int> progress_goals;
		public Dictionary<string,int> progress_tracked;
		public List<List<ProductRecordVO>> reward_records;
		public Dictionary<string,int> price;
		public Dictionary<string,int> payment;
		public bool viewed;
		public string id { get; set; }

		/// <summary>
		/// True only when every goal's tracked count reaches its target. A goal missing from the
		/// tracked counts throws KeyNotFoundException. Empty goals give true.
		/// </summary>
		public bool isQuestProgressFulfilled {
			get { 
				foreach(var pair in progress_goals) {
					if(progress_tracked[pair.Key] < pair.Value) {
						return false;
					}
				}
				return true;
			}
		}
	}

	/// <summary>
	/// The player's daily quests and daily login reward. Each quest is an inventory item tagged
	/// quest_type_daily or quest_type_login whose data holds the quest (QuestVO); the quests'
	/// names and descriptions are the "achievement" catalog entries tagged "quest". Redeeming,
	/// buying and progressing a quest go through the server's "quest" method, its actions naming
	/// the one action with a count of 1; the server answers with the granted items, the new
	/// balance and the quest items it changed.
	/// </summary>
	public class QuestService : IQuestService {
		public const string ACTION_REDEEM = "redeem";
		public const string ACTION_PURCHASE = "purchase";
		public const string ACTION_PROGRESS = "progress";

		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public IKeyedGameDataProvider<AchievementVO> achievementData { get; set; }

		[Inject]
		public NotificationServiceSignal notificationServiceSignal { get; set; }

		[Inject]
		public DailyQuestOperationSignal dailyQuestOperationSignal { get; set; }

		[Inject]
		public DailyQuestRetrievalDoneSignal dailyQuestRetrievalDoneSignal { get; set; }

		[Inject]
		public DailyQuestRefreshUISignal dailyQuestRefreshUISignal { get; set; }

		[Inject]
		public ClaimDailyQuestsResponseSignal claimDailyQuestsResponseSignal { get; set; }

		/// <summary>
		/// The quests last received, by item id.
		/// </summary>
		private Dictionary<string, QuestVO> quests = new Dictionary<string, QuestVO>();

		[PostConstruct]
		public void PostConstruct() {
			notificationServiceSignal.AddListener(OnNotification);
		}

		/// <summary>
		/// A quest_updated notification reloads the quests.
		/// </summary>
		private void OnNotification(NotificationType notificationType, List<string> notifications) {
			if (notificationType == NotificationType.QUESTS) {
				UpdateQuests();
			}
		}

		public void Init() {
			UpdateQuests();
		}

		/// <summary>
		/// The quests keep their last state until the reply replaces them.
		/// </summary>
		public void UpdateQuests() {
			dailyQuestOperationSignal.Dispatch(DailyQuestOperationType.DAILYQUEST_RETRIEVE_STARTED, null);

			GetItemRequestVO requestVO = new GetItemRequestVO(null, null, new List<string>() { InventoryCategory.QUEST_TYPE_LOGIN.id, InventoryCategory.QUEST_TYPE_DAILY.id });
			requestVO.onSuccess = (ItemResponseVO responseVO) => {
				quests = new Dictionary<string, QuestVO>();
				StoreQuests(responseVO.items);

				dailyQuestOperationSignal.Dispatch(DailyQuestOperationType.DAILYQUEST_RETRIEVE_COMPLETED, null);
				dailyQuestRetrievalDoneSignal.Dispatch();
				dailyQuestRefreshUISignal.Dispatch();
			};
			requestVO.onFailure = (ItemResponseVO responseVO) => {
				ShowFailure(responseVO);
			};
			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// The daily quests not yet redeemed, oldest first, at most dailyquest.limit of them.
		/// </summary>
		public List<QuestVO> DailyQuests() {
			List<QuestVO> dailyQuests = QuestsOfType(QuestConstants.QUEST_DAILY).FindAll(quest => quest.state != QuestConstants.QUEST_STATE_COMPLETED);
			dailyQuests.Sort((a, b) => a.date_created.CompareTo(b.date_created));
			if (GameProperties.dailyQuestLimit > 0 && dailyQuests.Count > GameProperties.dailyQuestLimit) {
				dailyQuests.RemoveRange(GameProperties.dailyQuestLimit, dailyQuests.Count - GameProperties.dailyQuestLimit);
			}
			return dailyQuests;
		}

		/// <summary>
		/// Every login quest, soonest unlock first.
		/// </summary>
		public List<QuestVO> LoginQuests() {
			List<QuestVO> loginQuests = QuestsOfType(QuestConstants.QUEST_LOGIN);
			loginQuests.Sort((a, b) => a.time_lock.CompareTo(b.time_lock));
			return loginQuests;
		}

		/// <summary>
		/// The login quest ready to redeem, or else the next one to unlock; null when every login
		/// quest is redeemed.
		/// </summary>
		public QuestVO CurrentLoginQuest() {
			List<QuestVO> open = LoginQuests().FindAll(quest => quest.state != QuestConstants.QUEST_STATE_COMPLETED);
			QuestVO ready = open.Find(quest => quest.state == QuestConstants.QUEST_STATE_READY);
			if (ready != null) {
				return ready;
			}
			return open.Count > 0 ? open[0] : null;
		}

		public void RedeemQuest(string itemId, QuestRedeemedHandler questRedeemedHandler = null) {
			SendQuestAction(itemId, ACTION_REDEEM, null, questRedeemedHandler);
		}

		/// <summary>
		/// Redeems the quest by paying its price (the login reward's "get all").
		/// </summary>
		public void PurchaseQuest(string itemId, QuestRedeemedHandler questRedeemedHandler = null) {
			QuestVO quest;
			quests.TryGetValue(itemId, out quest);
			SendQuestAction(itemId, ACTION_PURCHASE, quest != null ? quest.price : null, questRedeemedHandler);
		}

		/// <summary>
		/// Reports one step of progress on the open daily quests with this catalog id.
		/// </summary>
		public void QuestProgress(string questId) {
			foreach (QuestVO quest in DailyQuests()) {
				if (quest.id == questId) {
					SendQuestAction(quest.item_id, ACTION_PROGRESS, null, null);
				}
			}
		}

		/// <summary>
		/// Tags each unseen daily quest as viewed on the server, and at once locally.
		/// </summary>
		public void SetDailyQuestsViewedTag() {
			foreach (QuestVO quest in DailyQuests()) {
				if (quest.viewed) {
					continue;
				}
				quest.viewed = true;

				UpdateItemRequestVO requestVO = new UpdateItemRequestVO(quest.item_id, null, null, new List<string>() { QuestConstants.QUEST_VIEWED_TAG_ID });
				requestVO.onFailure = (ItemResponseVO responseVO) => {
					Logger.Warn("QuestService : quest " + quest.item_id + " not tagged viewed: " + responseVO.return_info + " " + responseVO.error);
				};
				networkService.ExecuteRequest(requestVO);
			}
		}

		/// <summary>
		/// True while a daily quest is unseen or ready to redeem.
		/// </summary>
		public bool HasNewOrCompletedDailyQuest() {
			return DailyQuests().Exists(quest => !quest.viewed || quest.isQuestProgressFulfilled);
		}

		/// <summary>
		/// The catalog entries of the quests, by id.
		/// </summary>
		public Dictionary<string, AchievementVO> QuestCatalog() {
			Dictionary<string, AchievementVO> catalog = new Dictionary<string, AchievementVO>();
			foreach (AchievementVO entry in achievementData.GetListData() ?? new List<AchievementVO>()) {
				if (entry.tag_ids != null && entry.tag_ids.Contains(QuestConstants.QUEST_CATALOG_TAG_ID)) {
					catalog[entry.id] = entry;
				}
			}
			return catalog;
		}

		/// <summary>
		/// On success the changed quests replace the stored ones and the granted items go into the
		/// inventory cache; a daily quest's redemption is also announced as a claim. The handler
		/// gets the new balance and the quest as the server left it.
		/// </summary>
		private void SendQuestAction(string itemId, string action, Dictionary<string, int> payment, QuestRedeemedHandler questRedeemedHandler) {
			Dictionary<string, string> actions = new Dictionary<string, string>() { { action, "1" } };
			QuestRequestVO requestVO = new QuestRequestVO(itemId, actions, payment != null ? payment : new Dictionary<string, int>());
			requestVO.onSuccess = (QuestResponseVO responseVO) => {
				StoreQuests(responseVO.updated_inventory_items);
				if (responseVO.inventory_items != null) {
					inventoryService.AddItemsToCache(responseVO.inventory_items);
				}

				QuestVO quest;
				quests.TryGetValue(itemId, out quest);
				if (quest != null && quest.type == QuestConstants.QUEST_DAILY && action != ACTION_PROGRESS) {
					ClaimAchievementResponseVO claim = new ClaimAchievementResponseVO();
					claim.ack = responseVO.ack;
					claim.reward_items = responseVO.inventory_items;
					claim.currency_balance = responseVO.currency_balance;
					claim.updated_inventory_items = responseVO.updated_inventory_items;
					claimDailyQuestsResponseSignal.Dispatch(claim);
				}
				dailyQuestRefreshUISignal.Dispatch();

				if (questRedeemedHandler != null) {
					questRedeemedHandler(responseVO.currency_balance, quest, true);
				}
			};
			requestVO.onFailure = (QuestResponseVO responseVO) => {
				ShowFailure(responseVO);
				if (questRedeemedHandler != null) {
					QuestVO quest;
					quests.TryGetValue(itemId, out quest);
					questRedeemedHandler(responseVO.currency_balance, quest, false);
				}
			};
			networkService.ExecuteRequest(requestVO);
		}

		private List<QuestVO> QuestsOfType(string type) {
			List<QuestVO> ofType = new List<QuestVO>();
			foreach (QuestVO quest in quests.Values) {
				if (quest.type == type) {
					ofType.Add(quest);
				}
			}
			return ofType;
		}

		/// <summary>
		/// Stores the quest items among the given items; others are skipped.
		/// </summary>
		private void StoreQuests(List<ItemVO> items) {
			if (items == null) {
				return;
			}
			foreach (ItemVO item in items) {
				QuestVO quest = ToQuest(item);
				if (quest != null) {
					quests[quest.item_id] = quest;
				}
			}
		}

		/// <summary>
		/// The quest in the item's data, with the item's id and creation date. The type comes from
		/// the item's tags when the data lacks it, the catalog id from its template, and the
		/// viewed flag also from its quest_viewed tag. Goals with no tracked count read 0.
		/// </summary>
		private QuestVO ToQuest(ItemVO item) {
			List<string> tags = item.tag_ids != null ? item.tag_ids : new List<string>();
			bool login = tags.Contains(InventoryCategory.QUEST_TYPE_LOGIN.id);
			if (!login && !tags.Contains(InventoryCategory.QUEST_TYPE_DAILY.id)) {
				return null;
			}

			QuestVO quest = string.IsNullOrEmpty(item.data) ? null : JsonConvert.DeserializeObject<QuestVO>(item.data);
			if (quest == null) {
				quest = new QuestVO();
			}
			quest.item_id = item.item_id;
			quest.date_created = item.date_created;
			if (string.IsNullOrEmpty(quest.type)) {
				quest.type = login ? QuestConstants.QUEST_LOGIN : QuestConstants.QUEST_DAILY;
			}
			if (string.IsNullOrEmpty(quest.id)) {
				quest.id = item.template_id;
			}
			quest.viewed |= tags.Contains(QuestConstants.QUEST_VIEWED_TAG_ID);

			if (quest.progress_goals == null) {
				quest.progress_goals = new Dictionary<string, int>();
			}
			if (quest.progress_tracked == null) {
				quest.progress_tracked = new Dictionary<string, int>();
			}
			foreach (string goal in quest.progress_goals.Keys) {
				if (!quest.progress_tracked.ContainsKey(goal)) {
					quest.progress_tracked[goal] = 0;
				}
			}
			if (quest.reward_records == null) {
				quest.reward_records = new List<List<ProductRecordVO>>();
			}
			return quest;
		}

		private void ShowFailure(NetworkResponseVO responseVO) {
			messageService.ShowError("return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method);
		}
	}
}
