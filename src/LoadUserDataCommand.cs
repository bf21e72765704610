/*
 * Loads the user's keycards, tracked missions and active campaign match in parallel and holds the
 * command until all three have answered. Each successful callback decrements a counter set to
 * three through OnNetCallComplete, which releases the command at zero. The mission request and
 * match retrieval call Fail on error instead. The notification loop and three service inits start
 * right after the requests, without waiting for them.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;

namespace RalveZa
{
////////////////////////////////////////////////////////////////////////
    public class LoadUserDataCommand : strange.extensions.command.impl.Command
    {
        // counter is used to hold the command until all network callbacks are completed
        private int numNetCallsWaitingForCompletion;

        public LoadUserDataCommand() : base()
		{
		}

        #region Properties
        [Inject]
        public IInventoryService inventoryService { get; set; }

        [Inject]
		public IMessageService messageService {get; set;}

        [Inject]
        public INetworkService networkService { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionVO> missionData { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<MissionObjectiveVO> missionObjectiveData { get; set; }

        [Inject]
		public IMatchService matchService { get; set; }

		[Inject]
		public INotificationService notificationService { get; set; }

		[Inject]
		public IUserModel userModel {get; set;}
		
		[Inject]
		public IEntityUpgradeService entityUpgradeService {get; set;}

		[Inject]
		public IUnitInventoryService unitInventoryService {get; set;}

		[Inject]
		public IAcceleratorService acceleratorService {get; set;}
		#endregion

		#region Public		
		public override void Execute()
		{
			Logger.Log("LoadUserDataCommand");

			Retain();

			// One count per request started below, so the two must change together. For example,
			// after keycards and matches answer the count is 1, and the missions reply takes it to
			// 0 and releases.
			numNetCallsWaitingForCompletion = 3;

			LoadKeycards();
			LoadTrackedMissions();
			GetCurrentCampaignMatch();

			notificationService.StartNotificationLoop();
			entityUpgradeService.Init();
			unitInventoryService.Init();
			acceleratorService.Init();
		}

        #endregion

        #region Private
        private void LoadKeycards()
		{
			// Counts down whatever the success flag says, so a failed inventory request does not
			// hold the command.
			InventoryService.InventoryRetrievedHandler handler = (List<ItemVO> inventory, bool success) =>
			{
				OnNetCallComplete();
			};

			inventoryService.RequestInventory(InventoryCategory.KEYCARD, handler, true);
		}

		private void LoadTrackedMissions()
		{
			var itemRequestVO = new GetItemRequestVO(null, null, new List<string>() { "events" });
			itemRequestVO.onSuccess = (responseVO) =>
			{
                // An empty reply still counts as one completed call.
                if (responseVO.items == null || responseVO.items.Count == 0)
                {
                    OnNetCallComplete();
                }
                else
                {
                    foreach (ItemVO item in responseVO.items)
                    {
                        // Each item's data is a JSON list of events; an event id in the mission
                        // table is recorded as a completed mission, and an id in the objective
                        // table as a completed objective, each check on its own.
                        var trackedEvents = JsonConvert.DeserializeObject<List<EventVO>>(item.data);
                        foreach (EventVO eventVO in trackedEvents)
                        {
                            if (missionData.ContainsKey(eventVO.event_id))
                            {
                                userModel.AddCompletedMission(eventVO.event_id);
                            }

                            if (missionObjectiveData.ContainsKey(eventVO.event_id))
                            {
                                userModel.AddCompletedObjective(eventVO.event_id);
                            }
                        }
                    }

                    OnNetCallComplete();
                }
            };
			itemRequestVO.onFailure = (responseVO) =>
			{
				string errorMessage = responseVO.return_info != null ? responseVO.return_info : responseVO.error;
				messageService.ShowError(errorMessage, true);
				// Calls Fail without OnNetCallComplete, so this request does not count toward the
				// counter.
				Fail();
			};

			networkService.ExecuteRequest(itemRequestVO);
		}

		private void GetCurrentCampaignMatch()
		{
            matchService.RetrieveAllActiveRemoteMatches(OnAllActiveMatchesRetrieved, OnFailedToRetrieveMatches);
        }

		private void OnFailedToRetrieveMatches(string errorMessage)
		{
			Logger.Error(errorMessage);
			Fail();
        }

		private void OnAllActiveMatchesRetrieved(List<MatchVO> matches)
		{
			// A null list is treated as no matches; when several PVE matches exist, the last one
			// in the list becomes the current campaign match.
			if (matches != null)
			{
				foreach (MatchVO match in matches)
				{
					if(match.match_type == MatchType.PVE.id)
					{
						userModel.currentCampaignMatch = match;
					}					
				}
			}

			OnNetCallComplete();
		}

		private void OnNetCallComplete()
		{
			numNetCallsWaitingForCompletion--;

			if (numNetCallsWaitingForCompletion <= 0)
			{
				Release();
			}
		}
		#endregion
    }
}
