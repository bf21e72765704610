/*
 * Plain data bundle handed to MatchCellView.InitWithMatch to describe one match row.
 */
namespace RalveZa
{
    public class MatchCellInfo {
        public MatchVO matchVO;
        public MapVO mapVO;
        public string userID;
        public bool isArchived;
        public int day;
    }
}
