/*
 * Enumerates match reward categories with explicit values 0 to 4, using the same names as
 * ResultsScreenSection.
 */
namespace RalveZa
{
    public enum MatchRewardItems
    {
        BASE_MODE_REWARD = 0,
        RESULT_BONUS    = 1,
        FAST_RESPONSE_BONUS = 2,
        BOOST = 3,
        CUMULATIVE = 4
    }
}
