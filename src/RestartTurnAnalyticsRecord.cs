/*
 * Records a turn restart under "restart_turn" with the match type, both restart counts, the turn
 * number and both sides' points, each number stored as decimal text.
 */
namespace RalveZa
{
	public class RestartTurnAnalyticsRecord : AnalyticsRecord
	{
		public RestartTurnAnalyticsRecord(string matchType, int numTurnRestartTimes, int numMatchRestartTimes, int turn, int userPoints, int opponentPoints)
		{
			Init();
			record_id = "restart_turn";
			
			record_data["match_type"] = matchType;
			record_data["num_turn_restart_times"] = numTurnRestartTimes.ToString();
			record_data["num_match_restart_times"] = numMatchRestartTimes.ToString();
			record_data["turn_number"] = turn.ToString();
			record_data["user_points"] = userPoints.ToString();
			record_data["opponent_points"] = opponentPoints.ToString();
		}
	}
}
