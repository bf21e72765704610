// A plain stand-in of the game's server: the progress methods (grantxp, trackevent, quest,
// claimachievement).
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace RalveZa.StandIn
{
	/// <summary>
	/// Experience and levels by the "experience" data; tracked events kept in the player's
	/// "events" item (data: the list of EventVO that LoadUserDataCommand reads); quests as items
	/// whose data is a QuestVO (a completed daily login reward counts toward the daily quests'
	/// login_reward goal); achievements by the "achievement" data.
	/// </summary>
	public class ProgressHandler
	{
		public const string EVENTS_TAG = "events";
		public const string DAILY_QUEST_TAG = "quest_type_daily";
		public const string LOGIN_QUEST_TAG = "quest_type_login";

		/// <summary>
		/// The daily quests' goal that a completed daily login reward counts.
		/// </summary>
		public const string LOGIN_REWARD_GOAL = "login_reward";

		private readonly ServerStore store;
		private readonly DesignData designData;

		public ProgressHandler(ServerStore store, DesignData designData)
		{
			this.store = store;
			this.designData = designData;
		}

		/// <summary>
		/// Adds the experience; each level passed grants its reward entries' products and unlocks its features.
		/// </summary>
		public NetworkResponseVO GrantXP(ServerRequest request, ServerPlayer player)
		{
			long amount = request.Long("amount");
			if (amount < 0)
			{
				return ServerRequest.Fail(new GrantXPResponseVO(), "invalid_amount", "Negative experience");
			}

			long before = player.level;
			player.xp += amount;
			player.level = System.Math.Max(player.level, designData.LevelForXP(player.xp));
			store.UnlockFeatures(player);

			GrantXPResponseVO response = new GrantXPResponseVO();
			response.xp = player.xp;
			response.level = player.level;
			response.inventory_items = designData.LevelRewards(before, player.level).SelectMany(id => store.productEntries.Where(entry => entry.id == id))
				.SelectMany(entry => store.GrantEntry(player, entry, 1)).ToList();
			response.updated_inventory_items = new List<ItemVO>();
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Adds each event's total to the player's tracked totals (delete: removes those events)
		/// and answers the totals of the events sent.
		/// </summary>
		public NetworkResponseVO TrackEvent(ServerRequest request, ServerPlayer player)
		{
			List<EventVO> sent = request.Object<List<EventVO>>("events") ?? new List<EventVO>();
			ItemVO eventsItem = player.items.FirstOrDefault(item => item.tag_ids.Contains(EVENTS_TAG));
			if (eventsItem == null)
			{
				eventsItem = store.CreateItem(player, EVENTS_TAG, new List<string>() { EVENTS_TAG }, 1, "[]");
			}
			List<EventVO> tracked = JsonConvert.DeserializeObject<List<EventVO>>(eventsItem.data ?? "[]") ?? new List<EventVO>();

			EventResponseVO response = new EventResponseVO();
			response.events = new List<EventVO>();
			foreach (EventVO vo in sent.Where(e => !string.IsNullOrEmpty(e.event_id)))
			{
				EventVO total = tracked.FirstOrDefault(e => e.event_id == vo.event_id);
				if (request.Bool("delete"))
				{
					tracked.Remove(total);
					total = new EventVO() { event_id = vo.event_id, total = 0 };
				}
				else
				{
					if (total == null)
					{
						total = new EventVO() { event_id = vo.event_id };
						tracked.Add(total);
					}
					total.total += vo.total;
				}
				response.events.Add(total);
			}
			eventsItem.data = JsonConvert.SerializeObject(tracked);
			eventsItem.date_updated = ServerStore.Now();
			return response;
		}

		/// <summary>
		/// actions names one of redeem (a fulfilled, ready quest grants its first reward records
		/// and completes), purchase (pays the quest's price, completes it and grants the first
		/// record of each reward) or progress (adds
		/// the count to each tracked goal).
		/// </summary>
		public NetworkResponseVO Quest(ServerRequest request, ServerPlayer player)
		{
			ItemVO questItem = store.FindItem(player, request.String("item_id"));
			QuestVO quest = questItem == null || string.IsNullOrEmpty(questItem.data) ? null : JsonConvert.DeserializeObject<QuestVO>(questItem.data);
			if (quest == null)
			{
				return ServerRequest.Fail(new QuestResponseVO(), "quest_not_found", "No quest " + request.String("item_id"));
			}
			quest.progress_goals = quest.progress_goals ?? new Dictionary<string, int>();
			quest.progress_tracked = quest.progress_tracked ?? new Dictionary<string, int>();
			foreach (string goal in quest.progress_goals.Keys.Where(goal => !quest.progress_tracked.ContainsKey(goal)).ToList())
			{
				quest.progress_tracked[goal] = 0;
			}

			Dictionary<string, string> actions = request.Dictionary("actions");
			QuestResponseVO response = new QuestResponseVO();
			response.inventory_items = new List<ItemVO>();
			if (quest.state == QuestConstants.QUEST_STATE_COMPLETED)
			{
				return ServerRequest.Fail(new QuestResponseVO(), "quest_completed", "Quest " + questItem.item_id + " is already completed");
			}
			if (actions.ContainsKey(QuestService.ACTION_REDEEM))
			{
				if (quest.state != QuestConstants.QUEST_STATE_READY || !quest.isQuestProgressFulfilled)
				{
					return ServerRequest.Fail(new QuestResponseVO(), "quest_not_ready", "Quest " + questItem.item_id + " is not fulfilled");
				}
				List<ProductRecordVO> rewards = quest.reward_records != null && quest.reward_records.Count > 0 ? quest.reward_records[0] : new List<ProductRecordVO>();
				response.inventory_items.AddRange(rewards.Select(record => store.Grant(player, record.id, record.quantity)));
				quest.state = QuestConstants.QUEST_STATE_COMPLETED;
			}
			else if (actions.ContainsKey(QuestService.ACTION_PURCHASE))
			{
				Dictionary<string, long> price = (quest.price ?? new Dictionary<string, int>()).ToDictionary(pair => pair.Key, pair => (long)pair.Value);
				string unpaid = store.Pay(player, price);
				if (unpaid != null)
				{
					return ServerRequest.Fail(new QuestResponseVO(), unpaid, "Quest " + questItem.item_id + " not paid");
				}
				quest.payment = quest.price;
				quest.state = QuestConstants.QUEST_STATE_COMPLETED;
				foreach (List<ProductRecordVO> rewards in quest.reward_records ?? new List<List<ProductRecordVO>>())
				{
					response.inventory_items.AddRange(rewards.Take(1).Select(record => store.Grant(player, record.id, record.quantity)));
				}
			}
			else if (actions.ContainsKey(QuestService.ACTION_PROGRESS))
			{
				int count;
				int.TryParse(actions[QuestService.ACTION_PROGRESS], out count);
				foreach (string goal in quest.progress_goals.Keys)
				{
					quest.progress_tracked[goal] = System.Math.Min(quest.progress_goals[goal], quest.progress_tracked[goal] + count);
				}
			}
			else
			{
				return ServerRequest.Fail(new QuestResponseVO(), "invalid_action", "No quest action in " + string.Join(",", actions.Keys));
			}

			questItem.data = JsonConvert.SerializeObject(quest, VoContractResolver.Settings);
			questItem.date_updated = ServerStore.Now();
			response.updated_inventory_items = new List<ItemVO>() { questItem };
			if (quest.state == QuestConstants.QUEST_STATE_COMPLETED && questItem.tag_ids.Contains(LOGIN_QUEST_TAG))
			{
				response.updated_inventory_items.AddRange(Progress(player, LOGIN_REWARD_GOAL));
			}
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}

		/// <summary>
		/// Counts one step of the goal on the player's open daily quests that have it; answers the
		/// quest items changed.
		/// </summary>
		private List<ItemVO> Progress(ServerPlayer player, string goal)
		{
			List<ItemVO> changed = new List<ItemVO>();
			foreach (ItemVO item in player.items.Where(item => item.tag_ids.Contains(DAILY_QUEST_TAG) && !string.IsNullOrEmpty(item.data)))
			{
				QuestVO daily = JsonConvert.DeserializeObject<QuestVO>(item.data);
				if (daily.state == QuestConstants.QUEST_STATE_COMPLETED || daily.progress_goals == null || !daily.progress_goals.ContainsKey(goal))
				{
					continue;
				}
				daily.progress_tracked = daily.progress_tracked ?? new Dictionary<string, int>();
				int tracked;
				daily.progress_tracked.TryGetValue(goal, out tracked);
				daily.progress_tracked[goal] = System.Math.Min(daily.progress_goals[goal], tracked + 1);
				item.data = JsonConvert.SerializeObject(daily, VoContractResolver.Settings);
				item.date_updated = ServerStore.Now();
				changed.Add(item);
			}
			return changed;
		}

		/// <summary>
		/// An achievement of the "achievement" data whose prerequisite events the player's tracked
		/// totals reach, claimed once: the claim is kept in the "events" item as an event under the
		/// achievement's id, as RewardsService reads claims; grants its reward entries.
		/// </summary>
		public NetworkResponseVO ClaimAchievement(ServerRequest request, ServerPlayer player)
		{
			string achievementId = request.String("achievement_id");
			AchievementVO achievement = designData.Achievement(achievementId);
			if (achievement == null)
			{
				return ServerRequest.Fail(new ClaimAchievementResponseVO(), "achievement_not_found", "No achievement " + achievementId);
			}
			ItemVO eventsItem = player.items.FirstOrDefault(item => item.tag_ids.Contains(EVENTS_TAG)) ?? store.CreateItem(player, EVENTS_TAG, new List<string>() { EVENTS_TAG }, 1, "[]");
			List<EventVO> tracked = JsonConvert.DeserializeObject<List<EventVO>>(eventsItem.data ?? "[]") ?? new List<EventVO>();
			if (tracked.Any(e => e.event_id == achievementId))
			{
				return ServerRequest.Fail(new ClaimAchievementResponseVO(), "achievement_claimed", "Achievement " + achievementId + " is already claimed");
			}
			foreach (AchievementPrerequisiteEventVO prerequisite in achievement.prerequisite_events ?? new List<AchievementPrerequisiteEventVO>())
			{
				EventVO total = tracked.FirstOrDefault(e => e.event_id == prerequisite.event_id);
				if (total == null || total.total < prerequisite.total)
				{
					return ServerRequest.Fail(new ClaimAchievementResponseVO(), "achievement_not_reached", achievementId + " needs " + prerequisite.total + " " + prerequisite.event_id);
				}
			}
			tracked.Add(new EventVO() { event_id = achievementId, total = 1 });
			eventsItem.data = JsonConvert.SerializeObject(tracked);
			eventsItem.date_updated = ServerStore.Now();

			ClaimAchievementResponseVO response = new ClaimAchievementResponseVO();
			response.achievements = new List<AchievementResponseVO>() { new AchievementResponseVO() { achievement_id = achievementId, total = 1 } };
			response.reward_items = (achievement.reward_entry_ids ?? new List<string>()).Select(id => store.Grant(player, id, 1)).ToList();
			response.updated_inventory_items = new List<ItemVO>();
			response.currency_balance = store.CurrencyBalance(player);
			return response;
		}
	}
}
