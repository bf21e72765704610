/*
 * Plain counters for one player's match statistics, each starting at zero until assigned.
 */
namespace RalveZa
{
    public class MatchPlayerStatsVO
    {
        public int totalDamage = 0;
        public int highestDamageDealt = 0;
        public int unitsConstructed = 0;
        public int fundsSpent = 0;
        public int fundsLooted = 0;
        public int buildingsOwned = 0;
        public int buildingsCaptured = 0;
    }
}
