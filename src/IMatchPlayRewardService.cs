/*
 * Declares match-play rewards: currency computed for a MatchVO, a snapshot kept by match id and
 * cleared per match, a reward-screen check, reward requests by amount and tag, and XP per turn.
 */
using System;
using RalveZa;

namespace RalveZa
{
    /**
	 *
	 * Interface for SwfMatchPlayRewardService.
	 *
	 **/
    public interface IMatchPlayRewardService
    {
        int CalculateCurrencyReward(MatchVO match);
        void SnapshotMatchTimeEntered(String matchId);
        void ClearSnapshotForMatch(MatchVO match);
        bool NeedShowRewardScreen(MatchModel match);
        int GetCurrentRewardAmount();
        void RequestCurrentReward();
        void RequestBoostReward(int amount, string rewardTag);
        void RequestReward(int amount, string rewardTag);
        int XPRewardPerTurn(int turn);
    }
}
