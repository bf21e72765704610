/*
 * Fetches leaderboards over the network and keeps the latest model for each leaderboard type. An
 * initial fetch replaces the cached model. An additional fetch starts from the rank at one end of
 * the cached scores and merges its entries into the cached model by rank. While a request is in
 * flight, the cached model's hasRequest flag is set and OutstandingRequest reads it. The flag can
 * be set only once a model for that type exists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using strange.extensions.signal.impl;
using strange.extensions.injector.api;

namespace RalveZa
{
    public class LeaderboardService : ILeaderboardService
    {
        [Inject]
        public IMessageService messageService { get; set; }
        
        [Inject]
        public INetworkService networkService { get; set; }
        
        [Inject]
        public IOperationExecutor executor { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

        private Dictionary<LeaderboardType, LeaderboardModel> leaderboards = new Dictionary<LeaderboardType, LeaderboardModel>();

        public LeaderboardService()
        {
        }

        [PostConstruct]
        public void PostConstruct()
        {
        }

        public LeaderboardModel GetCachedLeaderboard(LeaderboardType type)
        {
            // Throws KeyNotFoundException if this type has never been loaded successfully.
            return leaderboards[type];
        }

        public void GetAllLeaderboards( LeaderboardRetrievedHandler onLeaderboardRetrieved)
        {
            // Sends two independent requests, so the handler may be called twice, in whichever
            // order they complete.
            GetGlobalLeaderboard(onLeaderboardRetrieved);
            GetFriendsLeaderboard(onLeaderboardRetrieved);
        }

        public void GetGlobalLeaderboard(LeaderboardRetrievedHandler onLeaderboardRetrieved)
        {
            GetInitialLeaderboardScores(LeaderboardType.LEADERBOARD_GLOBAL, onLeaderboardRetrieved);
        }

        public void GetFriendsLeaderboard(LeaderboardRetrievedHandler onLeaderboardRetrieved)
        {
            GetInitialLeaderboardScores(LeaderboardType.LEADERBOARD_FRIENDS, onLeaderboardRetrieved);
        }

        public void GetInitialLeaderboardScores(LeaderboardType leaderboardType, LeaderboardRetrievedHandler onLeaderboardRetrieved)
        {
            var request = new GetLeaderboardRequestVO(leaderboardType, false);
            GetLeaderboard(request, onLeaderboardRetrieved, leaderboardType);
        }

        public void GetAdditionalLeaderboardScores
        (
            LeaderboardType leaderboardType,
            LeaderboardRetrievedHandler onLeaderboardRetrieved,
            int count = -1,
            bool lowerRank = false,
            bool includeMyRank = false
        )
        {
            LeaderboardModel leaderboard = leaderboards[leaderboardType];
            // lowerRank starts from the first entry; otherwise the index comes from the count of
            // scoresDictionary and is applied to the scores list. Either way a cached leaderboard
            // with at least one score is required, or the lookups throw.
            var entryIndex = lowerRank ? 0 : (leaderboard.scoresDictionary.Count - 1);
            var rank = leaderboard.scores[entryIndex].Key;

            var request = new GetLeaderboardRequestVO(leaderboardType, rank, count, includeMyRank);
            GetLeaderboard(request, onLeaderboardRetrieved, leaderboardType, true);
        }

        private void SetHasRequest(LeaderboardType leaderboardType, bool requestExist)
        {
            if(leaderboards != null && leaderboards.ContainsKey(leaderboardType))
                leaderboards[leaderboardType].hasRequest = requestExist;
        }

        private void GetLeaderboard(GetLeaderboardRequestVO requestVO, LeaderboardRetrievedHandler onLeaderboardRetrieved, LeaderboardType leaderboardType, bool additionalItems = false)
        {
            // Before the first successful fetch no model exists, so this sets no flag.
            SetHasRequest(leaderboardType, true);

            requestVO.onSuccess = responseVO =>
            {
                SetHasRequest(leaderboardType, false);
                // A response with no scores leaves the cache as it was and does not call the
                // handler.
                if (responseVO.scores == null)
                    return;

                LeaderboardModel responseModel = new LeaderboardModel(responseVO.scores, userModel.id, responseVO.offset_index, responseVO.total_size, leaderboardType);
                if (additionalItems)
                {
                    LeaderboardModel originalModel = leaderboards[leaderboardType];
                    // The response model is only used as a source of entries, so the handler gets
                    // the merged original model.
                    MergeLeaderboards(originalModel, responseModel);
                }
                else
                {
                    leaderboards[leaderboardType] = responseModel;
                }
                if (onLeaderboardRetrieved != null)
                    onLeaderboardRetrieved(leaderboards[leaderboardType], true);
            };
            // On failure the handler is not called. The error shown is return_info when present,
            // otherwise error.
            requestVO.onFailure = responseVO =>
            {
                SetHasRequest(leaderboardType, false);
                string errorMessage = responseVO.return_info != null ? responseVO.return_info : responseVO.error;
                messageService.ShowError(errorMessage);
            };
            networkService.ExecuteRequest(requestVO);
        }

        private void MergeLeaderboards(LeaderboardModel originalModel, LeaderboardModel additionalModel)
        {
            // An entry with an existing rank is overwritten and a new rank is added. No other
            // field of the original model, such as its offset or total size, is changed.
            foreach(KeyValuePair<int,ScoreVO> pair in additionalModel.scoresDictionary)
            {
                originalModel.scoresDictionary[pair.Key] = pair.Value;
            }
        }

        public bool OutstandingRequest(LeaderboardType type)
        {
            // A type that has never loaded counts as having no outstanding request.
            if(!leaderboards.ContainsKey(type))
                return false;
            return leaderboards[type].hasRequest;
        }

        public bool ContainsPlayer(LeaderboardType type)
        {
            // Returns false when the type has not been loaded yet.
            if(!leaderboards.ContainsKey(type))
                return false;
            return leaderboards[type].containsUser;
        }
    }
}
