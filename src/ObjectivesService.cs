/*
 * Handles the end of PVE matches and awards progression stars for mission objectives.
 * HandleMatchCompletion sends a TrackEvent request for each objective the player completed in the
 * match but had not completed before. When the server returns tracked events, OnEventsTracked
 * keeps those whose id is an objective id. For each objective not yet recorded, it asks the server
 * to create that objective's star quantity and records the objective. The created items go into
 * the inventory cache. The completion-count methods read objectives from match settings and count
 * the ones the user has done.
 */
using System.Collections.Generic;

namespace RalveZa
{
	
	public class ObjectivesService : IObjectivesService
	{
		public const string PROGRESSION_STAR_ITEM_ID = "progression_star_1";
		public const string PROGRESSION_STAR_TAG = "progression_star";

		[Inject] public INetworkService networkService { get; set; }
		[Inject] public IMessageService messageService { get; set; }
		[Inject] public IUserModel userModel { get; set; }
		[Inject] public IInventoryService inventoryService { get; set; }
		[Inject] public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }
		[Inject] public IVersionedKeyedGameDataProvider<MissionObjectiveVO> objectiveData { get; set; }
		[Inject] public IVersionedKeyedGameDataProvider<MatchSettingsVO> matchSettingsData { get; set; }

		[PostConstruct]
		private void PostConstruct()
		{
			RegisterListeners();
		}

		private void RegisterListeners()
		{
			
		}

		/// <summary>
		/// Only PVE matches with a template id that maps to a mission are handled. Each early
		/// return also skips clearing currentCampaignMatch at the end.
		/// </summary>
		public void HandleMatchCompletion(MatchModel matchModel)
		{
            if (matchModel.type != MatchType.PVE) {
				return;
			}

            if (matchModel.vo.match_template_id == null) {
                Logger.Error("PVE match with empty template_id");
                return;
            }

            MissionVO mission = missionData[matchModel.vo.match_template_id];

			if (mission == null)
			{
				Logger.Error("HandleMatchCompletion : Could not find associated mission");
                return;
            }

            List< string > objectiveIds = matchModel.settings.objectiveIds;

			if (objectiveIds == null) {
				Logger.Error("HandleMatchCompletion : Could not find any mission objectives");
                return;
            }

			// Objectives already recorded are skipped here, and OnEventsTracked checks again, so
			// stars are not granted twice for one objective.
			foreach (string missionObjectiveId in objectiveIds) {
				if (!userModel.HasCompletedObjective(missionObjectiveId)) {
					PlayerStateModel playerState = matchModel.state.playerStates.GetPlayerState (userModel.id);
					ObjectiveStateModel objectiveState = playerState.objectiveStates.Find( state => state.objectiveId == missionObjectiveId );

					if (objectiveState.state == ObjectiveState.Complete) {
						TrackEvent (missionObjectiveId);
					}
				}
            }

            // The mission counts as complete only when the local user won, and it is recorded
            // once.
            if (matchModel.winnerId == userModel.id && !userModel.HasCompletedMission(matchModel.vo.match_template_id)) {
                userModel.AddCompletedMission(matchModel.vo.match_template_id);
            }

			userModel.currentCampaignMatch = null;
		}

		private List<EventVO> FilterForObjectiveEvents(List<EventVO> events) {
			List<EventVO> objectiveEvents = new List<EventVO>();
			foreach (EventVO eventVo in events) {
                if (objectiveData.ContainsKey(eventVo.event_id))
                {
					objectiveEvents.Add(eventVo);
				}
			}

			return objectiveEvents;
		}

		/// <summary>
		/// The completed-objective check runs before the star request. An event id that repeats
		/// within one response is therefore recorded on its first pass and skipped after that.
		/// </summary>
		private void OnEventsTracked(List<EventVO> events) {

			List<EventVO> objectiveEvents = FilterForObjectiveEvents(events);

			foreach (EventVO eventVo in objectiveEvents) {
				if (userModel.HasCompletedObjective(eventVo.event_id)) {
					continue;
				}
				
				RequestAwardStars (objectiveData[eventVo.event_id].star_quantity);
				
                userModel.AddCompletedObjective (eventVo.event_id);
			}
		}

		/// <summary>
		/// Requests quantity items of the progression star id; on success the returned items are
		/// added to the inventory cache.
		/// </summary>
		private void RequestAwardStars (int quantity) {
			CreateItemRequestVO requestVO = new CreateItemRequestVO (new List<string>() {PROGRESSION_STAR_ITEM_ID}, quantity, string.Empty, PROGRESSION_STAR_ITEM_ID);
			requestVO.onSuccess = (ItemResponseVO response) => {
				//Add Items to inventory
				inventoryService.AddItemsToCache(response.items);
				};
			requestVO.onFailure = (ItemResponseVO response) => {
				messageService.ShowError("Could not complete network call: " + response.error, true);
				};
			networkService.ExecuteRequest (requestVO);
		}

		/// <summary>
		/// Sends one occurrence of the event. The follow-up logic runs only when the response
		/// carries at least one event.
		/// </summary>
		public void TrackEvent(string eventId) {
			TrackEventRequestVO requestVO = new TrackEventRequestVO();
			requestVO.AddEvent (eventId, 1);

			requestVO.onSuccess = (EventResponseVO responseVO) => {
				if (responseVO.events == null || responseVO.events.Count == 0) {
					return;
				}

				OnEventsTracked(responseVO.events);
			};

			requestVO.onFailure = (EventResponseVO responseVO) => {
				string errorString = (responseVO.return_info != null) ? responseVO.return_info : responseVO.error;
				messageService.ShowError(errorString, true);
			};

			networkService.ExecuteRequest(requestVO);
		}

		/// <summary>
		/// Counts the completed objectives among those in the mission's match settings. Example:
		/// three objective ids with two completed gives 2.
		/// </summary>
		public int CheckCompletionOfMission (string missionId) {
			int currentMissionCount = 0;
			MissionVO missionVO = missionData.GetItemData (missionId);
			List<string> missionObjectives = matchSettingsData [missionVO.match_settings_id].objective_ids;
			foreach (string objectiveID in missionObjectives) {
				if (userModel.HasCompletedObjective (objectiveID)) {
					currentMissionCount++;
				}
			}
			return currentMissionCount;
		}

		protected string DiffToString (Difficulty diff) {
			switch (diff) {
			case Difficulty.NORMAL :
				return "a";
			case Difficulty.HARD :
				return "b";
			case Difficulty.VERY_HARD :
				return "c";
			default :
				Logger.Error ("Bad difficulty : " + diff.ToString ());
				return string.Empty;
			}
		}

		/// <summary>
		/// Builds one mission id per difficulty and adds up their counts. Example: node "n1" checks
		/// "n1_a", "n1_b" and "n1_c".
		/// </summary>
		public int CheckCompletionOfMissionGroup (string nodeId) {
			int currentMissionCount = 0;
			string missionId = nodeId + "_" + DiffToString (Difficulty.NORMAL);
			currentMissionCount += CheckCompletionOfMission (missionId);
			missionId = nodeId + "_" + DiffToString (Difficulty.HARD);
			currentMissionCount += CheckCompletionOfMission (missionId);
			missionId = nodeId + "_" + DiffToString (Difficulty.VERY_HARD);
			currentMissionCount += CheckCompletionOfMission (missionId);
			return currentMissionCount;
		}

	}

}
