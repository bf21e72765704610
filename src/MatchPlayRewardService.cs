/*
 * Computes and grants soft-currency rewards for match turns and tracks when each match was
 * entered. Entry times, in server time keyed by match id, are recorded whenever
 * LoadMatchSceneBeginSignal fires. CalculateCurrencyReward stores its result in
 * _currentRewardAmount, and RequestCurrentReward later sends that stored amount, plus any
 * accelerator boost, to the server as item creation requests.
 */
using strange.extensions.injector.api;
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

namespace RalveZa
{
    public class MatchPlayRewardService : IMatchPlayRewardService
    {
        /// <summary>
        /// Last value from CalculateCurrencyReward; 0 until it first runs.
        /// </summary>
        private int _currentRewardAmount;
        /// <summary>
        /// Server time of entry per match id; holds at most one entry per match.
        /// </summary>
        private Dictionary<string, long> matchEnteredTimes;

        public MatchPlayRewardService()
        {
            this.matchEnteredTimes = new Dictionary<string, long>();
        }

        [Inject]
        public LoadMatchSceneBeginSignal loadMatchSceneBeginSignal { get; set; }

        [Inject]
        public IVersionedKeyedGameDataProvider<string> matchResultData { get; set; }

        [Inject]
        public IServerTimeService serverTimeService { get; set; }

        [Inject]
        public IUserModel userModel { get; set; }

        [Inject]
        public INetworkService networkService { get; set; }

        [Inject]
        public IInventoryService inventoryService { get; set; }

        [Inject]
        public IMessageService messageService { get; set; }

        [Inject]
        public UpdateBalanceSignal updateBalanceSignal { get; set; }

        [Inject]
        public IAcceleratorService acceleratorService { get; set; }

        public int GetCurrentRewardAmount()
        {
            return _currentRewardAmount;
        }

        [PostConstruct]
        public void PostConstruct()
        {
            RegisterListeners();
        }

        private void RegisterListeners()
        {
            loadMatchSceneBeginSignal.AddListener(OnMatchSet);
        }

        private void OnMatchSet(MatchVO match)
        {
            SnapshotMatchTimeEntered(match.match_id);
        }

        /// <summary>
        /// Re-entering a match replaces its earlier time instead of throwing on the duplicate key.
        /// </summary>
        public void SnapshotMatchTimeEntered(string matchId)
        {
            long currentMatchTime = serverTimeService.GetServerTimeSinceEpoch();
            DebugMatchPlayReward("snapshotting : " + matchId + " : " + currentMatchTime);
            if (matchEnteredTimes.ContainsKey(matchId))
            {
                DebugMatchPlayReward("Already have data for match, going to overwrite it : " + matchEnteredTimes[matchId]);
                matchEnteredTimes.Remove(matchId);
            }
            matchEnteredTimes.Add(matchId, currentMatchTime);
        }

        public void ClearSnapshotForMatch(MatchVO match)
        {
            if (matchEnteredTimes.ContainsKey(match.match_id))
            {
                matchEnteredTimes.Remove(match.match_id);
            }
        }

        public int CalculateCurrencyReward(MatchVO match)
        {
            // Tuning values come as strings from matchResultData; the floats parse with the
            // invariant culture, so "1.5" reads the same in every locale.
            float minEarnings = float.Parse(matchResultData["currency_turn_random_min"], System.Globalization.CultureInfo.InvariantCulture);
            float maxEarnings = float.Parse(matchResultData["currency_turn_random_max"], System.Globalization.CultureInfo.InvariantCulture);
            int perTurnGrowth = int.Parse(matchResultData["currency_turn_enable_turns"]);
            int perLevelGrowth = int.Parse(matchResultData["currency_turn_enable_levels"]);
            float multiplier = float.Parse(matchResultData["currency_turn_multiplier"], System.Globalization.CultureInfo.InvariantCulture);

            // Random base scaled by level and turn count: base 10, level growth 1 at level 3
            // (1+1*2=3), turn growth 0 (factor 1) and multiplier 1.5 give 10*3*1*1.5 = 45. The
            // next line rounds up to a multiple of 5, e.g. 47 becomes 50 (ceil 9.4 = 10, times 5),
            // and any raw value of 0 or less becomes 5.
            float rawReward = (UnityEngine.Random.Range(minEarnings, maxEarnings) * ( 1 + (perLevelGrowth * ((int)userModel.level - 1)))) * (1 + perTurnGrowth * (match.turns - 1)) * multiplier;

            // Round amount up to nearest multiple of 5
            _currentRewardAmount = Math.Max(Mathf.CeilToInt(rawReward / 5), 1) * 5;

            DebugMatchPlayReward(string.Format("rawReward: {0} - finalReward: {1}", rawReward, _currentRewardAmount));
            return _currentRewardAmount;
        }

        private void DebugMatchPlayReward(string msg)
        {
        }

        /// <summary>
        /// Shown only for PVP matches where this user is the current player in the match state.
        /// </summary>
        public bool NeedShowRewardScreen(MatchModel match)
        {
            if (match.type != MatchType.PVP)
            {
                return false;
            }
            if (userModel.id != match.state.currentPlayerState.id)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Both requests use the stored amount, so CalculateCurrencyReward must run first; the base
        /// grant is always sent, the boost only when the accelerator is active.
        /// </summary>
        public void RequestCurrentReward()
        {
            RequestReward(GetCurrentRewardAmount(), InventoryCategory.CURRENCY_BASE_MATCHTURN.id);
            RequestBoostReward(GetCurrentRewardAmount(), InventoryCategory.CURRENCY_BOOST_BUYNOW_MATCHTURN.id);
        }
        
        public void RequestBoostReward(int amount, string rewardTag)
        {
            if(acceleratorService.IsActive(EAcceleratorType.SoftCurrency))
            {
                // The boost is the modifier times the base, truncated: modifier 0.5 on 45 gives
                // 22.
                int boostReward = (int) (acceleratorService.GetModifier(EAcceleratorType.SoftCurrency) * amount);
                RequestReward(boostReward, rewardTag);
            }
        }

        public void RequestReward(int amount, string rewardTag)
        {
            // Each grant is tagged as soft currency plus its reward tag; on success the returned
            // items are dispatched to update the balance.
            List<string> tags = new List<string>(new string[] { CurrencyType.CURRENCY_SOFT, rewardTag});
            CreateItemRequestVO request = new CreateItemRequestVO(tags, amount, string.Empty);
            request.onSuccess = (ItemResponseVO response) => updateBalanceSignal.Dispatch(response.items, true);
            request.onFailure = (ItemResponseVO response) => messageService.ShowError("Could not complete network call: " + response.error);
            networkService.ExecuteRequest(request);
        }

        public int XPRewardPerTurn(int turn)
        {
            // A per-turn key is tried first, e.g. turn 3 reads xp_turn_3; otherwise xp_turn_min,
            // otherwise 1.
            string rewardKey = "xp_turn_" + turn.ToString();
            if(matchResultData.ContainsKey(rewardKey))
            {
                return int.Parse(matchResultData[rewardKey]);
            }
            else if(matchResultData.ContainsKey("xp_turn_min"))
            {
                return int.Parse(matchResultData["xp_turn_min"]);
            }
            else
            {
                return 1;
            }
        }
    }
}
