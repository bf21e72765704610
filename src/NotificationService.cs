/*
 * Polls the server for notification items and sorts them by creation date. It acts on system
 * messages and restart requests at once. Match, quest and news notifications are gathered and sent
 * out through notificationServiceSignal as one list per kind. After each dispatch it sends delete
 * requests to the server for the handled items. The match maps persist between polls and are keyed
 * by item_id, so a notification seen again is not reported twice. The quest and news maps and the
 * updated-match set are rebuilt on each poll that returns items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using UnityEngine;

namespace RalveZa
{
	public class NotificationService : INotificationService
	{
		[Inject] public INetworkService networkService { get; set; }
		[Inject] public IMatchService matchService { get; set; }
		[Inject] public NotificationServiceSignal notificationServiceSignal { get; set; }
		[Inject] public IServerTimeService serverTimeService { get; set; }
		
		/// <summary>
		/// Keeps the latest update_sequence per notification item across polls. The entries are
		/// never removed locally, even after the server item is deleted.
		/// </summary>
		private Dictionary<string, MatchNotification> updatedMatchesNotification = new Dictionary<string, MatchNotification>();
		private Dictionary<string, string> completedMatchesNotification = new Dictionary<string, string>();
		private Dictionary<string, string> createdMatchesNotification = new Dictionary<string, string>();
		private Dictionary<string, string> updatedQuestNotification = new Dictionary<string, string>();
		private Dictionary<string, string> updatedNewsNotification = new Dictionary<string, string>();

		/// <summary>
		/// Collects the match ids touched during the current poll; the MATCHES signal carries this
		/// set as a list.
		/// </summary>
		private HashSet<string> updatedMatchesSet = new HashSet<string>();

		public void StartNotificationLoop()
		{
			GetNotificationItemRequestVO requestVO = new GetNotificationItemRequestVO(new List<string>() { ItemType.NOTIFICATION.id});

			// An empty or null item list returns before the per-poll collections are rebuilt, so
			// the previous contents stay in place.
			requestVO.onSuccess = (ItemResponseVO responseVO) => {
				if (responseVO.items == null || responseVO.items.Count == 0) {
					return;
				}

				updatedMatchesSet = new HashSet<string>();
				updatedQuestNotification = new Dictionary<string, string>();
				updatedNewsNotification = new Dictionary<string, string>();

				// Oldest first, so when an item shows up more than once, the later sequence
				// numbers are compared against earlier ones.
				List<ItemVO> sortedListInAscendingOrderByDate = SortAscendingByDate(responseVO.items);

				foreach (ItemVO notification in sortedListInAscendingOrderByDate) {
					List<string> tagIds = notification.tag_ids;
					if (tagIds.Contains(ItemType.SYSTEM_MESSAGE.id)) {
						string message = notification.data;
						// template_id is used as the link to open when the popup's OK button is
						// pressed; an empty value opens nothing.
						string url = notification.template_id;
						NativePopupType systemMessage = NativePopupType.SYSTEM_MESSAGE;
						NativeUtil.CreateNativeMessage(systemMessage.title, message, systemMessage.ok, () => {
							if (!string.IsNullOrEmpty(url)) {
								Application.OpenURL(url);
							}
						});
						continue;
					} else if (tagIds.Contains(ItemType.CLIENT_RESTART.id)) {
						NativePopupType forceRestart = NativePopupType.FORCE_RESTART;
						// Falls back to the default restart text when data is null; pressing OK
						// quits the application.
						NativeUtil.CreateNativeMessage(forceRestart.title, notification.data ?? forceRestart.message, forceRestart.ok, Application.Quit);
						continue;
					} else if (tagIds.Contains(ItemType.MATCH_UPDATED.id)) {
						if (!updatedMatchesNotification.ContainsKey(notification.item_id)) {
							updatedMatchesNotification.Add(notification.item_id, new MatchNotification () {
								match_id = notification.data,
								update_sequence = notification.quantity
							});
							updatedMatchesSet.Add(notification.data);
						} else {
							// Example: if the stored sequence is 3, an incoming 5 replaces it and
							// marks the match, while an incoming 3 or 2 is logged and ignored.
							long oldSequence = updatedMatchesNotification[notification.item_id].update_sequence;
							long newSequence = notification.quantity;
							// Only a strictly greater sequence replaces the stored one; the
							// replacement also marks the match in updatedMatchesSet.
							if (newSequence < oldSequence) { //should never happen
								Logger.Error ("Notification for match " + notification.data + " is older than existing " + newSequence + " < " + oldSequence + ". Ignoring.");
							} else if (newSequence == oldSequence) {
								Logger.Error ("Update sequence for match " + notification.data + " is EQUAL" + newSequence + " == " + oldSequence + ". Ignoring.");
							} else {
								updatedMatchesNotification[notification.item_id] = new MatchNotification () {
									match_id = notification.data,
									update_sequence = notification.quantity
								};
								updatedMatchesSet.Add(notification.data);
							}
						}
					} else if (tagIds.Contains(ItemType.MATCH_COMPLETED.id)) {
						if (!completedMatchesNotification.ContainsKey(notification.item_id)) {
							completedMatchesNotification.Add(notification.item_id, notification.data);
							updatedMatchesSet.Add(notification.data);
						}
					} else if (tagIds.Contains(ItemType.MATCH_CREATED_INVITE.id)) {
						if (!createdMatchesNotification.ContainsKey(notification.item_id)) {
							createdMatchesNotification.Add(notification.item_id, notification.data);
							updatedMatchesSet.Add(notification.data);
						}
					} else if (tagIds.Contains(ItemType.QUEST_UPDATED.id)) {
						// Dictionary.Add throws if the same item_id appears twice within one
						// response.
						updatedQuestNotification.Add(notification.item_id, notification.data);
					} else if (tagIds.Contains(ItemType.NEWS_UPDATED.id)) {
						updatedNewsNotification.Add(notification.item_id, notification.data);
					}
				}

				if (updatedMatchesSet.Count > 0) {
					notificationServiceSignal.Dispatch(NotificationType.MATCHES, updatedMatchesSet.ToList());
					// Runs after the dispatch so listeners get the match list before the delete
					// requests go out.
					RemoveNotificationsForDeletedMatches();
				}

				if (updatedQuestNotification.Count > 0) {
					notificationServiceSignal.Dispatch(NotificationType.QUESTS, updatedQuestNotification.Values.ToList());
					RemoveNotificationsForQuests();
				}

				if (updatedNewsNotification.Count > 0) {
					notificationServiceSignal.Dispatch(NotificationType.NEWS, updatedNewsNotification.Values.ToList());
					RemoveNotificationsForNews();
				}
			};

			// Connection failures are dropped silently; other failures log return_info, or error
			// when return_info is null.
			requestVO.onFailure = (ItemResponseVO responseVO) => {
				if (!responseVO.IsConnectionError()) {
					string errorString = (responseVO.return_info != null) ? responseVO.return_info : responseVO.error;
					Logger.Error(errorString);
				}
			};

			// Passes the request with arguments 10 and true; the response handlers above run on
			// each poll.
			networkService.ExecuteRequestOnRepeat(requestVO, 10f, true);
		}

		public void SendNudgePushNotification (string matchId, NudgeHandler onNudgeHandler)
		{
			SendPushNotificationVO requestVO = new SendPushNotificationVO (matchId);

			// The success and failure handlers do the same thing. Each sets the match's
			// nudge_timer to long.MaxValue and calls the handler with true.
			requestVO.onSuccess = (SendPushNotificationResponseVO responseVO) => {
				if (onNudgeHandler != null) {
					MatchVO match = matchService.MatchById (matchId);
					match.nudge_timer = long.MaxValue;
					onNudgeHandler.Invoke (match, true);
				}
			};
			requestVO.onFailure = (SendPushNotificationResponseVO responseVO) => {
				if (onNudgeHandler != null) {
					MatchVO match = matchService.MatchById (matchId);
					match.nudge_timer = long.MaxValue;
					onNudgeHandler.Invoke (match, true);
				}
			};

			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// Sorts the given list in place and returns the same instance.
		/// </summary>
		private List<ItemVO> SortAscendingByDate(List<ItemVO> list) {
			list.Sort(delegate(ItemVO a, ItemVO b) {
				return a.date_created.CompareTo(b.date_created);
			});
			return list;
		}

		/// <summary>
		/// Sends a delete request for every stored notification in the three match maps whose match
		/// id equals this match's; the local entries are kept.
		/// </summary>
		public void RemoveNotificationsForMatch(MatchVO match) {
			//updated match notification
			foreach (KeyValuePair<string, MatchNotification> pair in updatedMatchesNotification) {
				if (pair.Value.match_id == match.match_id) {
					RemoveNotification(pair.Key);
				}
			}

			//completed match notification
			foreach (KeyValuePair<string, string> pair in completedMatchesNotification) {
				if (pair.Value == match.match_id) {
					RemoveNotification(pair.Key);
				}
			}

			//created match notification
			foreach (KeyValuePair<string, string> pair in createdMatchesNotification) {
				if (pair.Value == match.match_id) {
					RemoveNotification(pair.Key);
				}
			}
		}

		/// <summary>
		/// Every updated-match notification is deleted on the server. A created-match notification
		/// is deleted only once matchService no longer knows the match. Completed-match
		/// notifications are left alone.
		/// </summary>
		private void RemoveNotificationsForDeletedMatches() {
			foreach (KeyValuePair<string, MatchNotification> pair in updatedMatchesNotification) {
				RemoveNotification(pair.Key);
			}

			foreach (KeyValuePair<string, string> pair in createdMatchesNotification) {
				if (!(matchService.MatchExists(pair.Value))) {
					RemoveNotification(pair.Key);
				}
			}
		}

		/// <summary>
		/// Sends the delete request without callbacks, so its result is never checked.
		/// </summary>
		private void RemoveNotification(string itemId) {
			Logger.Log("Executing Remove Item", LoggerLevel.NETWORK);
			DeleteItemRequestVO requestVO = new DeleteItemRequestVO(itemId);
			networkService.ExecuteRequest<ItemResponseVO>(requestVO);
		}

		/// <summary>
		/// Deletes each quest notification on the server and then drops the map; the next poll that
		/// returns items creates a new one.
		/// </summary>
		private void RemoveNotificationsForQuests() {
			foreach (KeyValuePair<string, string> pair in updatedQuestNotification) {
				RemoveNotification(pair.Key);
			}

			updatedQuestNotification = null;
		}

		private void RemoveNotificationsForNews() {
			foreach (KeyValuePair<string, string> pair in updatedNewsNotification) {
				RemoveNotification(pair.Key);
			}

			updatedQuestNotification = null;
		}

		private class MatchNotification
		{
			public string match_id;
			public long update_sequence;
		}

	}

}
