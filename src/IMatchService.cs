/*
 * Declares the match service in two kinds. Asynchronous operations fetch, create, update,
 * complete, unlock and delete matches and report through success and failure handlers. Synchronous
 * queries work over matches by id, by type or by whose turn it is, and do turn, day and reward
 * arithmetic. Creation comes in variants for matchmaking, missions, daily invasions, PVP,
 * pass-and-play and CPU matches, each starting from a map id or a MissionVO.
 */
using System;
using System.Collections.Generic;
using strange.extensions.promise.api;
using UnityEngine;

namespace RalveZa
{
    public interface IMatchService
    {
        /// <summary>
        /// Both handlers default to null, so callers may leave out either or both of them.
        /// </summary>
        void RetrieveAllActiveRemoteMatches(MatchCollectionOperationSuccessHandler onMatchesRetrieved = null,
            MatchOperationFailureHandler onFailure = null);

        void RetrieveAllArchivedRemoteMatches(MatchCollectionOperationSuccessHandler onMatchesRetrieved = null,
            MatchOperationFailureHandler onFailure = null);

        void RetrieveMatchesWithMatchIds(List<string> matchIds,
            MatchCollectionOperationSuccessHandler onMatchesRetrieved = null,
            MatchOperationFailureHandler onFailure = null);

        /// <summary>
        /// Unlike the other creation methods, this one adds a parameterless onMatchFound Action
        /// beside the success and failure handlers.
        /// </summary>
        void EnterMatchmaking(string mapId, Action onMatchFound, MatchOperationSuccessHandler onSuccess,
            MatchOperationFailureHandler onFailure);

        void CreateMissionMatch(MissionVO mission,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        void CreateDailyInvasionMatch(MissionVO mission,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        void CreatePVPMatch(String mapId, string opponentId,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        void CreatePassAndPlayMatch(String mapId, MatchSettingsVO settings,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        /// <summary>
        /// Settings come last and default to null, so a CPU match can be created without a
        /// MatchSettingsVO. CreatePassAndPlayMatch requires one.
        /// </summary>
        void CreateCpuMatch(String mapId,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure,
            MatchSettingsVO settings = null);

        void UpdateMatchSettings(MatchVO match, MatchSettingsVO settings,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        /// <summary>
        /// Every snapshot and the turn actions are passed as strings, together with a long update
        /// sequence, the next player id and a string-keyed meta dictionary.
        /// </summary>
        void UpdateMatch(string matchId, long updateSequence, string previousSnapshot, string finalSnapshot,
            string turnActions, string nextPlayerId, Dictionary<string, string> meta,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        /// <summary>
        /// The winner id and the isSurrender flag go with the server state. The success handler is
        /// the complete-match type that AcknowledgeAndDeleteMatch and GetMatchRewards also use.
        /// </summary>
        void CompleteMatch(MatchVO match, MatchServerState serverState, string winnerId, bool isSurrender,
            CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        /// <summary>
        /// SurrenderMatch, ArchiveMatch and DeclineMatch take no handlers, so this interface gives
        /// their caller no outcome.
        /// </summary>
        void SurrenderMatch(MatchVO match);
        void ArchiveMatch(MatchVO match);
        void DeleteMatch(MatchVO match,
            MatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        void AcknowledgeAndDeleteMatch(string matchId,
            CompleteMatchOperationSuccessHandler onSuccess, MatchOperationFailureHandler onFailure);

        void DeclineMatch(MatchVO vo);

        void GetMatchRewards(String matchId, CompleteMatchOperationSuccessHandler onSucces,
            MatchOperationFailureHandler onFailure);

        /// <summary>
        /// The payment has the same string-to-int dictionary shape that
        /// IPurchaseService.ValidatePayment accepts.
        /// </summary>
        void UnlockMatch(String matchId, Dictionary<string, int> payment, MatchUnlockSuccessHandler onSuccess,
            MatchOperationFailureHandler onFailure);

        bool MatchExists(string id);
        MatchVO[] MatchesByType(MatchType type);
        List<MatchVO> MatchesOfTypeWithYourTurn(string matchType);
        List<MatchVO> PVPMatchesWithYourTurn();
        List<MatchVO> PVPMatchesWithOpponentTurn();
        List<MatchVO> SkirmishMatches();
        List<MatchVO> PracticeMatches();
        bool IsMatchPVPAndYourTurn(MatchVO match, string matchIdToExclude);
        bool IsMatchYourTurn(MatchVO match);
        int Day(int currentTurn);
        int TurnsLeft(int currentTurn);
        int GetMatchLength();
        bool IsMatchLimitedLength(MatchVO match);
        String TurnsLeftString(MatchVO match);
        MatchVO MatchById(string matchId);
        PlayerVO Opponent(MatchVO match);
        string YourPoints(MatchVO match);
        string OpponentPoints(MatchVO match);
        PlayerMatchSettingsVO CreatePlayerMatchSettings();
        bool IsMatchCompleted(MatchVO match);
        /// <summary>
        /// Returns a two-dimensional int array rather than one total, unlike
        /// IMatchPlayRewardService.CalculateCurrencyReward, which returns a single int per match.
        /// </summary>
        int[,] CalculateItemizedMatchCurrencyReward(MatchVO matchVo, string winner_id, bool isSurrender);
    }
}
