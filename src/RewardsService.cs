using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace RalveZa
{
	/// <summary>
	/// Achievements: the catalog ("achievement" data, less the entries tagged as quests), the
	/// player's event totals they are measured against, and claims over "claimachievement".
	/// The totals come from the player's tracked-events items; a claimed achievement counts there
	/// as an event under its own id, the number of times it was claimed.
	/// </summary>
	public class RewardsService : IRewardsService
	{
		/// <summary>
		/// Tag of the items whose data lists the player's tracked events with their totals.
		/// </summary>
		public const string EVENTS_TAG_ID = "events";

		[Inject]
		public INetworkService networkService { get; set; }

		[Inject]
		public IMessageService messageService { get; set; }

		[Inject]
		public IInventoryService inventoryService { get; set; }

		[Inject]
		public IProductService productService { get; set; }

		[Inject]
		public IServerTimeService serverTimeService { get; set; }

		[Inject]
		public IKeyedGameDataProvider<AchievementVO> achievementData { get; set; }

		[Inject]
		public AchievementOperationSignal achievementOperationSignal { get; set; }

		[Inject]
		public AchievementRetrievalDoneSignal achievementRetrievalDoneSignal { get; set; }

		[Inject]
		public ClaimAchievementResponseSignal claimAchievementResponseSignal { get; set; }

		/// <summary>
		/// Event id to running total, claims of achievements included.
		/// </summary>
		private Dictionary<string, int> eventTotals = new Dictionary<string, int>();

		/// <summary>
		/// Reward product entries fetched by RetrieveRewards, by entry id.
		/// </summary>
		private Dictionary<string, ProductEntryVO> rewardEntries = new Dictionary<string, ProductEntryVO>();

		public void RetrieveRewards(List<string> rewardIds)
		{
			productService.RequestProductEntries(rewardIds, null, (GetProductEntryResponseVO responseVO, bool success) =>
			{
				if (!success || responseVO.items == null)
				{
					return;
				}
				foreach (ProductEntryVO entry in responseVO.items)
				{
					rewardEntries[entry.id] = entry;
				}
			});
		}

		/// <summary>
		/// Reads the event totals again; listeners hear RETRIEVE_COMPLETED and the retrieval-done
		/// signal once they are in.
		/// </summary>
		public void RetrieveAchievements()
		{
			GetItemRequestVO requestVO = new GetItemRequestVO(null, null, new List<string>() { EVENTS_TAG_ID });
			requestVO.onSuccess = (ItemResponseVO responseVO) =>
			{
				Dictionary<string, int> totals = new Dictionary<string, int>();
				if (responseVO.items != null)
				{
					foreach (ItemVO item in responseVO.items)
					{
						if (string.IsNullOrEmpty(item.data))
						{
							continue;
						}
						foreach (EventVO eventVO in JsonConvert.DeserializeObject<List<EventVO>>(item.data))
						{
							int total;
							totals.TryGetValue(eventVO.event_id, out total);
							totals[eventVO.event_id] = total + eventVO.total;
						}
					}
				}
				eventTotals = totals;

				achievementOperationSignal.Dispatch(AchievementOperationType.RETRIEVE_COMPLETED, null);
				achievementRetrievalDoneSignal.Dispatch();
			};
			requestVO.onFailure = (ItemResponseVO responseVO) =>
			{
				messageService.ShowError("return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method);
			};
			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// On success the server's claim totals replace the local ones, the rewards go into the
		/// inventory cache and listeners get the response, then CLAIM_COMPLETED.
		/// </summary>
		public void ClaimAchievement(string achievement_id)
		{
			ClaimAchievementRequestVO requestVO = new ClaimAchievementRequestVO(achievement_id);
			requestVO.onSuccess = (ClaimAchievementResponseVO responseVO) =>
			{
				if (responseVO.achievements != null)
				{
					foreach (AchievementResponseVO claimed in responseVO.achievements)
					{
						eventTotals[claimed.achievement_id] = claimed.total;
					}
				}
				if (responseVO.reward_items != null)
				{
					inventoryService.AddItemsToCache(responseVO.reward_items);
				}
				if (responseVO.updated_inventory_items != null)
				{
					inventoryService.AddItemsToCache(responseVO.updated_inventory_items);
				}

				AchievementVO claimedVO;
				achievementData.TryGetValue(achievement_id, out claimedVO);
				claimAchievementResponseSignal.Dispatch(responseVO);
				achievementOperationSignal.Dispatch(AchievementOperationType.CLAIM_COMPLETED, claimedVO);
			};
			requestVO.onFailure = (ClaimAchievementResponseVO responseVO) =>
			{
				messageService.ShowError("return info: " + responseVO.return_info + " error: " + responseVO.error + " url: " + responseVO.method);
			};
			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// Achievements open now: in their date window, their prerequisite achievements claimed,
		/// and not yet claimed as often as they may be.
		/// </summary>
		public List<AchievementVO> AvailableAchievements()
		{
			List<AchievementVO> available = new List<AchievementVO>();
			long now = serverTimeService.GetServerTimeSinceEpoch();
			foreach (AchievementVO achievement in Achievements())
			{
				if (achievement.date_begin > 0 && now < achievement.date_begin)
				{
					continue;
				}
				if (achievement.date_end > 0 && now > achievement.date_end)
				{
					continue;
				}
				if (GetNumberOfEvents(achievement.id) >= AllowedClaims(achievement))
				{
					continue;
				}
				if (achievement.prerequisite_achievement_ids != null && achievement.prerequisite_achievement_ids.Exists(id => GetNumberOfEvents(id) == 0))
				{
					continue;
				}
				available.Add(achievement);
			}
			return available;
		}

		public List<AchievementVO> ClaimedAchievements()
		{
			return Achievements().FindAll(achievement => GetNumberOfEvents(achievement.id) > 0);
		}

		/// <summary>
		/// Counts the occurrence at once and reports it to the server, whose totals then replace
		/// the local ones.
		/// </summary>
		public void TrackAchievementEvent(string eventId)
		{
			eventTotals[eventId] = GetNumberOfEvents(eventId) + 1;

			TrackEventRequestVO requestVO = new TrackEventRequestVO();
			requestVO.AddEvent(eventId, 1);
			requestVO.onSuccess = (EventResponseVO responseVO) =>
			{
				if (responseVO.events == null)
				{
					return;
				}
				foreach (EventVO eventVO in responseVO.events)
				{
					eventTotals[eventVO.event_id] = eventVO.total;
				}
			};
			requestVO.onFailure = (EventResponseVO responseVO) =>
			{
				Logger.Warn("RewardsService : event " + eventId + " not tracked: " + responseVO.return_info + " " + responseVO.error);
			};
			networkService.ExecuteRequest(requestVO);
		}

		public int GetNumberOfEvents(string event_id)
		{
			int total;
			eventTotals.TryGetValue(event_id, out total);
			return total;
		}

		public int TotalAchievementCount()
		{
			return Achievements().Count;
		}

		/// <summary>
		/// The mean over the prerequisite events of how far each is toward its total, each capped
		/// at 1. A repeatable achievement needs the totals again for every claim it has had.
		/// With no prerequisite event the achievement is complete.
		/// </summary>
		public float GetAchievementProgress(AchievementVO achievementVO)
		{
			if (achievementVO.prerequisite_events == null || achievementVO.prerequisite_events.Count == 0)
			{
				return 1f;
			}

			int claims = GetNumberOfEvents(achievementVO.id);
			float progress = 0f;
			foreach (AchievementPrerequisiteEventVO prerequisite in achievementVO.prerequisite_events)
			{
				int required = prerequisite.total * (claims + 1);
				progress += required <= 0 ? 1f : Mathf.Min(1f, (float)GetNumberOfEvents(prerequisite.event_id) / required);
			}
			return progress / achievementVO.prerequisite_events.Count;
		}

		/// <summary>
		/// The progress as a whole percentage, for example "46%".
		/// </summary>
		public string GetFormattedAchievementProgress(AchievementVO achievementVO)
		{
			return Mathf.RoundToInt(GetAchievementProgress(achievementVO) * 100) + "%";
		}

		/// <summary>
		/// The catalog's achievements, without the entries that are quests; none before the catalog
		/// is loaded.
		/// </summary>
		private List<AchievementVO> Achievements()
		{
			List<AchievementVO> catalog = achievementData.GetListData() ?? new List<AchievementVO>();
			return catalog.FindAll(achievement => achievement.tag_ids == null || !achievement.tag_ids.Contains(QuestConstants.QUEST_CATALOG_TAG_ID));
		}

		/// <summary>
		/// An achievement with a repeat count may be claimed that many times; any other once.
		/// </summary>
		private int AllowedClaims(AchievementVO achievement)
		{
			return Mathf.Max(1, achievement.repeat);
		}
	}
}
