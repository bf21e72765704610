/*
 * Enumerates results screen sections with explicit values 0 to 4, matching MatchRewardItems name
 * for name.
 */
using RalveZa;

namespace RalveZa
{
    public enum ResultsScreenSection
    {
        BASE_MODE_REWARD = 0,
        RESULT_BONUS = 1,
        FAST_RESPONSE_BONUS = 2,
        BOOST = 3,
        CUMULATIVE = 4
    }
}
